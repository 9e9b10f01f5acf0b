/*
 * JSON body posted by UserService.UpdateLoginInfo, serialized with these property names.
 */
namespace SybeDor.Core.Service.AuthenticationService.Models
{
    public class LogInInfoModel
    {
        public string OsType { get; set; }
        public string LoginType { get; set; }
        public bool UseLoginType { get; set; }
    }
}
