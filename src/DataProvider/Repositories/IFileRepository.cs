using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.DataProvider.Repositories
{
    /// <summary>
    /// File repository; the inherited GetByID(string) looks up by the numeric ID written as a string.
    /// </summary>
    public interface IFileRepository : IBaseRepository<FilesystemFile>
    {
        /// <summary>
        /// Lookup by the external source identifier rather than the numeric ID.
        /// </summary>
        FilesystemFile GetBySourceID(string SourceID);

        FilesystemFile GetByPath(string Path);
    }
}
