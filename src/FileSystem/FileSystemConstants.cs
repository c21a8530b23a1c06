/*
 * Holds a single constant, RootFolder, a fixed Windows drive path.
 */
namespace PrinoVex.Web.FileSystem
{
    public class FileSystemConstants
    {
        public const string RootFolder = @"c:\Migration";
    }
}
