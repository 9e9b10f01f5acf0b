/*
 * Contract for an IdPorten OAuth2 sign-in handler. The host passes it each loading page's address
 * through OnPageLoading, and subscribers learn the result from three events: a completed
 * authentication, retrieved user info, or an error.
 */
using System;
using SybeDor.Core.Security.IdPorten.Models;

namespace SybeDor.Core.Interface
{
    /// <summary>
    /// Interface for WebView to comply with
    /// </summary>
    public interface IIdPortenOAuth2
    {
        /// <summary>
        /// Event that gets raised once the authentication has completed with a token
        /// </summary>
        event EventHandler<IdPortenAuthenticationCompletedEventArgs> AuthenticationCompleted;

        /// <summary>
        /// Event that gets rise once the userinfo request is completed successfully.
        /// </summary>
        event EventHandler<IdPortenUserInfoRetrievedEventArgs> UserInfoRetrieved;

        /// <summary>
        /// Event that gets raised once the authentication has completed with error
        /// </summary>
        event EventHandler<IdPortenErrorEventArgs> Error;

        void OnPageLoading(Uri url);
    }
}
