using System;

namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    /// <summary>
    /// Columns shared by file and folder records. Name is the name on disk, SourceName the
    /// item's own; ParentID is the parent folder record's ID, 0 for none.
    /// </summary>
    public abstract class FileEntity : BaseEntity
    {
        public string Name { get; set; }
        public string SourceName { get; set; }
        public string SourceID { get; set; }
        public string SourceParentID { get; set; }
        public CategoryType CategoryType { get; set; }
        public string Path { get; set; }
        public long ParentID { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ModifiedOn { get; set; }
    }
}
