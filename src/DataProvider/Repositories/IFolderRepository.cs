/*
 * Adds folder lookups by source ID and path to the generic repository operations.
 */
using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public interface IFolderRepository : IBaseRepository<FilesystemFolder>
    {
        FilesystemFolder GetBySourceID(string SourceID);

        FilesystemFolder GetByPath(string Path);
    }
}
