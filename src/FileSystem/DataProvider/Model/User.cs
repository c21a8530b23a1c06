/*
 * Stored user record that keeps the user's email as SourceEmailID.
 */
namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    public class User : BaseEntity
    {
        public string SourceEmailID { get; set; }
    }
}
