/*
 * Declares FileSystemHelper, a public class with no members at all.
 */
using PrinoVex.Web.Common;

namespace PrinoVex.Web.FileSystem
{
    public class FileSystemHelper
    {
    }
}
