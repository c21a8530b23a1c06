using System;
using System.IO;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;

namespace Security.Tests
{
    /// <summary>
    /// Joins a provider as the host does. Authenticator.RootPath is static, so every test shares
    /// one root and keeps to its own user.
    /// </summary>
    static class Host
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "Security.Tests", Guid.NewGuid().ToString());

        public static FolderItem Join<T>(FileSystemBaseProvider<T> Provider, string UserEmailID, string FolderName) where T : ProviderItem
        {
            var authenticator = new Authenticator().Initialize(new AuthenticationConfig { UserID = UserEmailID, FilePath = Root });
            authenticator.Authenticate();
            Provider.SetAuthenticator(authenticator);
            Provider.Initialize();
            Provider.WriteFolder(new FolderItem(UserEmailID, null) { ItemID = FileSystemBaseProvider<T>.ROOT_FOLDER_ID });
            return Provider.WriteFolder(new FolderItem(UserEmailID, null) { ItemID = FolderName, ItemName = FolderName });
        }
    }
}
