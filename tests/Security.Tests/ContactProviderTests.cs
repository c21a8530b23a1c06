/*
 * Checks how a contact is written: the file name comes from the card's full name, and the stored
 * text holds the name, phone and email lines. The second test needs no provider: it checks the
 * card's own text for multi-line values, a fax number and a home address.
 */
using System.IO;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.Documents.VCards;
using Xunit;

namespace Security.Tests
{
    public class ContactProviderTests
    {
        [Fact]
        public void WriteSavesTheCardAsVcf()
        {
            var provider = new ContactProvider();
            var folder = Host.Join(provider, "contact@x.org", "Friends");
            var card = new VCard(VCardVersion.V4) { FirstName = "Ada", LastName = "Lovelace" };
            card.Mobile.Number = "+44 1";
            card.Email.Add("ada@x.org");

            var contact = provider.Write(new ContactItem("contact@x.org", card) { ItemID = "ada@x.org", ItemName = card.FullName, ParentItemID = folder.ItemID });

            var file = (FilesystemFile)contact.Item;
            // "Ada Lovelace.vcf" comes from ItemName, the card's FullName built from the first and
            // last names.
            Assert.Equal(Path.Combine(Host.Root, "contact@x.org", "Contact", "Friends", "Ada Lovelace.vcf"), file.Path);
            Assert.Equal(CategoryType.Contact, file.CategoryType);
            var lines = File.ReadAllLines(file.Path);
            // N puts the last name first, then the first name, then three empty parts.
            Assert.Contains("N:Lovelace;Ada;;;", lines);
            Assert.Contains("FN:Ada Lovelace", lines);
            Assert.Contains("TEL;TYPE=CELL;VOICE:+44 1", lines);
            Assert.Contains("EMAIL;PREF;INTERNET:ada@x.org", lines);
        }

        [Fact]
        public void CardEncodesMultiLineTextAndLeavesVoiceOffFax()
        {
            var card = new VCard(VCardVersion.V4) { Note = "one\r\ntwo\nthree" };
            card.WorkFax.Number = "123";
            card.HomeAddress.StreetAddress = "1 Main St\nFlat 2";
            card.HomeAddress.City = "Oslo";
            card.HomeAddress.PostalCode = "0150";
            card.HomeAddress.State = "Viken";

            // Splits on '\n' only, so each expected line must match what the card writes before
            // that character.
            var lines = card.ToString().Split('\n');

            // Both "\r\n" and a bare "\n" in the note come out as =0D=0A, with the
            // quoted-printable tag added.
            Assert.Contains("NOTE;ENCODING=QUOTED-PRINTABLE:one=0D=0Atwo=0D=0Athree", lines);
            // The fax number is marked FAX with no VOICE, unlike the mobile line above.
            Assert.Contains("TEL;TYPE=WORK;FAX:123", lines);
            // The LABEL joins street, city, postal code and state with a literal \n, with the
            // street's own line break turned into a comma. The value part lists street, city,
            // state and then postal code, the street break encoded as =0D=0A.
            Assert.Contains("ADR;TYPE=HOME;LABEL=\"1 Main St,Flat 2\\nOslo\\n0150\\nViken\";ENCODING=QUOTED-PRINTABLE:;;1 Main St=0D=0AFlat 2;Oslo;Viken;0150;", lines);
        }
    }
}
