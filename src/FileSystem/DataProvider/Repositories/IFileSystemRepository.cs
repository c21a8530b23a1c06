/*
 * Bundles the file and folder repositories so callers reach both through one object.
 */
namespace PrinoVex.Web.FileSystem.DataProvider.Repositories
{
    public interface IFileSystemRepository
    {
        PrinoVex.Web.DataProvider.Repositories.IFileRepository FileRepo { get; }
        PrinoVex.Web.DataProvider.Repositories.IFolderRepository FolderRepo { get; }
    }
}
