/*
 * Supplies the IdPorten OAuth2 handler and signals a successful login.
 */
using System;

namespace SybeDor.Core.Interface
{
    public interface IIdPortenAuthenticator
    {
        IIdPortenOAuth2 GetAuthenticator();

        event EventHandler LoginSuccess;
    }
}
