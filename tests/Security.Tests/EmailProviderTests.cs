/*
 * Checks that an email's text is saved as "<ItemName>.eml" under the Email category. Two messages
 * with the same name but different ItemIDs get separate files, and rewriting one replaces only its
 * own file. An Item that is not text makes Write throw a ProviderException.
 */
using System.IO;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using Xunit;

namespace Security.Tests
{
    public class EmailProviderTests
    {
        [Fact]
        public void WriteSavesTheMessageAsEml()
        {
            var provider = new EmailProvider();
            var folder = Host.Join(provider, "email@x.org", "Inbox");

            var email = provider.Write(new EmailItem("email@x.org", "Subject: Hi\r\n\r\nHello") { ItemID = "mail-1", ItemName = "Hi", ParentItemID = folder.ItemID });

            var file = (FilesystemFile)email.Item;
            Assert.Equal("Hi.eml", file.Name);
            Assert.Equal("Subject: Hi\r\n\r\nHello", File.ReadAllText(file.Path));
            Assert.Equal(CategoryType.Email, file.CategoryType);

            // Same name "Hi" but a new ItemID, so this message gets its own file instead of
            // overwriting "Hi.eml".
            var other = provider.Write(new EmailItem("email@x.org", "Subject: Hi\r\n\r\nAgain") { ItemID = "mail-2", ItemName = "Hi", ParentItemID = folder.ItemID });
            // Writing mail-2 again replaces that message's file; the assertions below show that
            // mail-1's file keeps its text.
            provider.Write(new EmailItem("email@x.org", "Subject: Hi\r\n\r\nOnce more") { ItemID = "mail-2", ItemName = "Hi", ParentItemID = folder.ItemID });

            Assert.Equal("Subject: Hi\r\n\r\nHello", File.ReadAllText(file.Path));
            Assert.Equal("Subject: Hi\r\n\r\nOnce more", File.ReadAllText(((FilesystemFile)other.Item).Path));
        }

        [Fact]
        public void WriteOfAnItemThatIsNotTextThrowsProviderException()
        {
            var provider = new EmailProvider();
            var folder = Host.Join(provider, "notext@x.org", "Inbox");

            // The content 42 is not a string, so Write fails and the failure comes out as a
            // ProviderException.
            Assert.Throws<ProviderException>(() => provider.Write(new EmailItem("notext@x.org", 42) { ItemID = "mail-1", ItemName = "Hi", ParentItemID = folder.ItemID }));
        }
    }
}
