/*
 * Holds the user ID, file root path and configuration taken from an AuthenticationConfig.
 * Initialize must run before UserEmailID or RootPath are read. Authenticate and RefreshToken
 * return true without any check.
 */
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.DataProvider.Repositories;

namespace PrinoVex.Web.FileSystem
{
    public class Authenticator : IAuthenticator
    {
        public bool IsAuthenticated { get; private set; }
        public string UserEmailID { get; private set; }

        public AuthenticationConfig AuthenticationConfig { get; private set; }
        public string Token { get; set; }
        public object Credential { get; private set; }
        /// <summary>
        /// Static, so it is shared by every Authenticator instance; the most recent Initialize call
        /// sets it for all of them.
        /// </summary>
        public static string RootPath { get; private set; }
        public IAuthenticator Initialize(AuthenticationConfig AuthenticationConfig)
        {
            UserEmailID = AuthenticationConfig.UserID;
            RootPath = AuthenticationConfig.FilePath;
            this.AuthenticationConfig = AuthenticationConfig;
            // Returns the same instance so a call can be chained after construction.
            return this;
        }

        public bool Authenticate()
        {
            return true;
        }

        public bool RefreshToken()
        {
            return true;
        }
    }
}
