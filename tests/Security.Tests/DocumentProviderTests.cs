/*
 * Checks WriteChunk on documents. Chunks must add up to the file in order even when one is sent
 * again, and an empty document must stay empty. A record that does not exist must give false, and
 * a file that cannot be opened must raise a ProviderException without hanging.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using Xunit;

namespace Security.Tests
{
    public class DocumentProviderTests
    {
        [Fact]
        public void WriteChunkWritesEachChunkOnceAndInOrder()
        {
            var provider = new DocumentProvider();
            var folder = Host.Join(provider, "document@x.org", "Reports");
            // Write makes the record and the file "a.txt"; the bytes arrive only through the
            // WriteChunk calls below.
            var document = provider.Write(new DocumentItem("document@x.org", null) { ItemID = "doc-1", ItemName = "a.txt", ParentItemID = folder.ItemID, SizeEstimate = 6 });
            IDocumentProvider<DocumentItem> chunks = provider;
            var first = new ChunkData { FileData = Encoding.ASCII.GetBytes("abc"), FileSize = 6, ChunkIndex = 0, EndOffset = 2 };
            var second = new ChunkData { FileData = Encoding.ASCII.GetBytes("def"), FileSize = 6, ChunkIndex = 1, EndOffset = 5 };

            Assert.True(chunks.WriteChunk(document, ref first));
            Assert.True(chunks.WriteChunk(document, ref second));
            // The second chunk is sent again and still reports true, yet the file stays "abcdef",
            // so a repeated chunk is not appended twice.
            Assert.True(chunks.WriteChunk(document, ref second));

            var path = ((FilesystemFile)document.Item).Path;
            Assert.Equal(Path.Combine(Host.Root, "document@x.org", "Document", "Reports", "a.txt"), path);
            Assert.Equal("abcdef", File.ReadAllText(path));
        }

        [Fact]
        public void WriteChunkEndsAtOnceForAnEmptyFileAndRefusesAnItemWithNoRecord()
        {
            var provider = new DocumentProvider();
            var folder = Host.Join(provider, "chunks@x.org", "Reports");
            var empty = provider.Write(new DocumentItem("chunks@x.org", null) { ItemID = "doc-1", ItemName = "empty.txt", ParentItemID = folder.ItemID });
            IDocumentProvider<DocumentItem> chunks = provider;
            var nothing = new ChunkData { FileData = new byte[0], FileSize = 0 };
            var some = new ChunkData { FileData = Encoding.ASCII.GetBytes("abc"), FileSize = 3 };

            // A zero-byte chunk for a zero-size file succeeds and leaves a zero-length file.
            Assert.True(chunks.WriteChunk(empty, ref nothing));
            Assert.Equal(0, new FileInfo(((FilesystemFile)empty.Item).Path).Length);
            // ItemID "999" matches no stored record, so WriteChunk returns false instead of
            // throwing.
            Assert.False(chunks.WriteChunk(new DocumentItem("chunks@x.org", null) { ItemID = "999" }, ref some));
        }

        [Fact]
        public void WriteChunkThrowsWhenTheFileCannotBeOpened()
        {
            var provider = new DocumentProvider();
            var folder = Host.Join(provider, "missing@x.org", "Reports");
            var document = provider.Write(new DocumentItem("missing@x.org", null) { ItemID = "doc-1", ItemName = "a.txt", ParentItemID = folder.ItemID });
            // Deletes the folder's directory so the document's file can no longer be opened.
            Directory.Delete(folder.Path, true);

            // Runs on a task with a 10-second wait, so a hang fails the test instead of blocking
            // it; Record.Exception captures what was thrown.
            var call = Task.Run(() => Record.Exception(() =>
            {
                var chunk = new ChunkData { FileData = Encoding.ASCII.GetBytes("abc"), FileSize = 3, EndOffset = 2 };
                ((IDocumentProvider<DocumentItem>)provider).WriteChunk(document, ref chunk);
            }));

            Assert.True(call.Wait(10000));
            Assert.IsType<ProviderException>(call.Result);
        }
    }
}
