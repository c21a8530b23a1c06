using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.DataProvider.Repositories
{
    /// <summary>
    /// File repository; the inherited GetByID(string) also looks up by source id.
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
