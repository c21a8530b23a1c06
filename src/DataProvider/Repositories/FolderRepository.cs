/*
 * Repository for FilesystemFolder rows that adds lookups by source ID and by path to the generic
 * ID-based operations. Each lookup uses a new context from GetDbContext.
 */
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.DataProvider.Repositories;
using System.Linq;

namespace PrinoVex.Web.DataProvider.Repositories
{
    public class FolderRepository : BaseRepository<FilesystemFolder>, IFolderRepository
    {
        public FolderRepository(string UserEmailID) :base(UserEmailID)
        {
        }
        public FilesystemFolder GetBySourceID(string SourceID)
        {
            // Returns the first matching folder, or null if none matches.
            return GetDbContext().Set<FilesystemFolder>().Where(f => f.SourceID == SourceID).FirstOrDefault();
        }
        public FilesystemFolder GetByPath(string Path)
        {
            // Path is compared by equality in the database query.
            return GetDbContext().Set<FilesystemFolder>().Where(f => f.Path == Path).FirstOrDefault();
        }
    }
}
