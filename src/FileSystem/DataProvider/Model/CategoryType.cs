/*
 * Content categories numbered from 1, so default zero names no member.
 */
namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    public enum CategoryType
    {
        Document = 1,
        Email = 2,
        Calendar = 3,
        Contact = 4        
    }
}
