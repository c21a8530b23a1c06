namespace PrinoVex.Web.Common
{
    public interface IAuthenticator
    {
        string UserEmailID { get; }

        IAuthenticator Initialize(AuthenticationConfig AuthenticationConfig);

        bool Authenticate();

        bool RefreshToken();
    }

    public class AuthenticationConfig
    {
        public string UserID { get; set; }

        /// <summary>
        /// Root folder under which each user's tree and database are kept.
        /// </summary>
        public string FilePath { get; set; }
    }
}
