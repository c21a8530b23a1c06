/*
 * Stored file record, mapped to the "File" table, adding an end-of-file flag and a size.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    [Table("File")]
    public class FilesystemFile : FileEntity
    {
        public bool IsEOF { get; set; }
        public long Size { get; set; }
    }
}
