using System.IO;

namespace PrinoVex.Web.Common
{
    public static class Helper
    {
        /// <summary>
        /// Puts the counter before the extension: "a.txt" with 2 gives "a (2).txt".
        /// </summary>
        public static string PrepareFileFolderNameWithCounter(string Name, int Counter)
        {
            return Path.GetFileNameWithoutExtension(Name) + " (" + Counter + ")" + Path.GetExtension(Name);
        }
    }
}
