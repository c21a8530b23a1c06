/*
 * Bundles a file repository and a folder repository built from the same user email, so both are
 * scoped to one user's data and reached through FileRepo and FolderRepo.
 */
using PrinoVex.Web.DataProvider.Repositories;

namespace PrinoVex.Web.FileSystem.DataProvider.Repositories
{
    public class FileSystemRepository : IFileSystemRepository
    {
        readonly IFileRepository fileRepo;
        readonly IFolderRepository folderRepo;

        public IFileRepository FileRepo => fileRepo;

        public IFolderRepository FolderRepo => folderRepo;

        public FileSystemRepository(string UserEmailID)
        {
            fileRepo = new FileRepository(UserEmailID);
            folderRepo = new FolderRepository(UserEmailID);
        }
    }
}
