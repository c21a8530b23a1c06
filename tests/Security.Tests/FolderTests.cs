/*
 * Builds a nested folder and two same-named documents, and checks the tree on disk under the
 * user's root, including the Backup.db database file. It also checks that rewriting a folder by
 * its ItemID returns the same folder, and that a new folder with an existing name gets a counter.
 * A folder name containing a slash is refused.
 */
using System.IO;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using Xunit;

namespace Security.Tests
{
    public class FolderTests
    {
        [Fact]
        public void FoldersAndFilesLandInTheTreeAndSameNamesGetACounter()
        {
            var provider = new DocumentProvider();
            var reports = Host.Join(provider, "folders@x.org", "Reports");
            var sub = new FolderItem("folders@x.org", null) { ItemID = "sub-1", ItemName = "Sub", ParentItemID = reports.ItemID };
            var written = provider.WriteFolder(sub);
            foreach (var ItemID in new[] { "doc-1", "doc-2" })
            {
                provider.Write(new DocumentItem("folders@x.org", null) { ItemID = ItemID, ItemName = "a.txt", ParentItemID = written.ItemID });
            }

            var user = Path.Combine(Host.Root, "folders@x.org");
            // Each user gets a Backup.db database file beside the category folders.
            Assert.True(File.Exists(Path.Combine(user, "Backup.db")));
            Assert.True(File.Exists(Path.Combine(user, "Document", "Reports", "Sub", "a.txt")));
            // The second "a.txt" has a different ItemID, so it is saved with a counter as "a
            // (1).txt".
            Assert.True(File.Exists(Path.Combine(user, "Document", "Reports", "Sub", "a (1).txt")));
            // Writing the same folder ItemID again returns the existing folder and does not make a
            // new one.
            Assert.Equal(written.ItemID, provider.WriteFolder(sub).ItemID);
            var other = provider.WriteFolder(new FolderItem("folders@x.org", null) { ItemID = "sub-2", ItemName = "Sub", ParentItemID = reports.ItemID });
            // A different ItemID with the existing name "Sub" gets a counter: "Sub (1)".
            Assert.Equal(Path.Combine(user, "Document", "Reports", "Sub (1)"), other.Path);
            Assert.True(Directory.Exists(other.Path));
            // A name containing '/' makes WriteFolder throw a ProviderException.
            Assert.Throws<ProviderException>(() => provider.WriteFolder(new FolderItem("folders@x.org", null) { ItemID = "ab", ItemName = "a/b" }));
        }
    }
}
