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
        }

        [Fact]
        public void WriteOfAnItemThatIsNotTextThrowsProviderException()
        {
            var provider = new EmailProvider();
            var folder = Host.Join(provider, "notext@x.org", "Inbox");

            Assert.Throws<ProviderException>(() => provider.Write(new EmailItem("notext@x.org", 42) { ItemID = "mail-1", ItemName = "Hi", ParentItemID = folder.ItemID }));
        }
    }
}
