/*
 * Repository for FilesystemFile rows that adds lookups by source ID and by path to the generic
 * ID-based operations. Each lookup uses a new context from GetDbContext.
 */
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.DataProvider.Repositories;
using System.Linq;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class FileRepository : BaseRepository<FilesystemFile>, IFileRepository
    {
        public FileRepository(string UserEmailID) :base(UserEmailID)
        {
        }
        public FilesystemFile GetBySourceID(string SourceID)
        {
            // Returns the first match, or null if none matches; uniqueness of SourceID is not
            // checked here.
            return GetDbContext().Set<FilesystemFile>().Where(f => f.SourceID == SourceID).FirstOrDefault();
        }
        public FilesystemFile GetByPath(string Path)
        {
            // Matches the stored path by equality in the database query.
            return GetDbContext().Set<FilesystemFile>().Where(f => f.Path == Path).FirstOrDefault();
        }
    }
}
