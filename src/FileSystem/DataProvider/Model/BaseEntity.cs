/*
 * Base of stored records; ID is each record's numeric key.
 */
namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    public abstract class BaseEntity
    {
        public long ID { get; set; }
    }
}
