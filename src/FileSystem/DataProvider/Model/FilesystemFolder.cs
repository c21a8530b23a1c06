/*
 * Folder entity adding nothing to FileEntity; its rows map to the Folder table.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    [Table("Folder")]
    public class FilesystemFolder : FileEntity
    {
    }
}
