/*
 * Authenticates one user against a root folder, then picks a provider by the verb in the third
 * argument. It joins that provider to the named folder and writes each item, printing the path of
 * every stored file. Join always runs SetAuthenticator, then Initialize, then writes the root and
 * the named folder, and the named folder's ItemID becomes each item's ParentItemID. A document is
 * written first as a record, then in 64 KiB chunks. Bad arguments exit with 2 and a
 * ProviderException exits with 1.
 */
using System;
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.Documents.ICalendar;
using PrinoVex.Web.FileSystem.Documents.VCards;

namespace Example
{
    /// <summary>
    /// Stands in for the backup engine, which is not part of this code: it joins one provider as
    /// the engine does and writes the items named on the command line.
    /// </summary>
    class Program
    {
        const int ChunkSize = 64 * 1024;

        const string Usage = @"usage: dotnet run --project example -- <root> <user-email> <verb> ...
  document <folder> <file>...
  email <folder> <file.eml>...
  contact <folder> <first> <last> <email> [<phone>]
  event <calendar> <uid> <summary> <start yyyyMMdd> <end yyyyMMdd>";

        static int Main(string[] Args)
        {
            // Counts the arguments each verb needs: "contact" needs 7 (root, user, verb, folder,
            // first, last, email), with the phone as an optional eighth. An unknown verb maps to
            // int.MaxValue, so it always fails the check and prints the usage text.
            var needed = Args.Length < 3 ? 3 : Args[2] switch { "document" => 5, "email" => 5, "contact" => 7, "event" => 8, _ => int.MaxValue };
            if (Args.Length < needed)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            var authenticator = new Authenticator().Initialize(new AuthenticationConfig { UserID = Args[1], FilePath = Args[0] });
            authenticator.Authenticate();
            try
            {
                switch (Args[2])
                {
                    case "document":
                        WriteDocuments(authenticator, Args[3], Args.Skip(4).ToArray());
                        break;
                    case "email":
                        var emails = new EmailProvider();
                        var inbox = Join(emails, authenticator, Args[3]);
                        // Each path is made absolute and used as the ItemID; ItemName drops the
                        // extension, and the test shows the provider naming the file
                        // "<ItemName>.eml".
                        foreach (var FilePath in Args.Skip(4).Select(Path.GetFullPath))
                        {
                            Print(emails.Write(new EmailItem(authenticator.UserEmailID, File.ReadAllText(FilePath)) { ItemID = FilePath, ItemName = Path.GetFileNameWithoutExtension(FilePath), ParentItemID = inbox.ItemID }));
                        }
                        break;
                    case "contact":
                        var contacts = new ContactProvider();
                        var card = new VCard(VCardVersion.V4) { FirstName = Args[4], LastName = Args[5] };
                        card.Email.Add(Args[6]);
                        // The phone is optional: with only 7 arguments the mobile number is left
                        // null.
                        card.Mobile.Number = Args.Length > 7 ? Args[7] : null;
                        var folder = Join(contacts, authenticator, Args[3]);
                        // The contact's ItemID is its email address, and ItemName is the card's
                        // full name, which the provider turns into "<FullName>.vcf".
                        Print(contacts.Write(new ContactItem(authenticator.UserEmailID, card) { ItemID = Args[6], ItemName = card.FullName, ParentItemID = folder.ItemID }));
                        break;
                    case "event":
                        var calendars = new CalendarProvider();
                        var calendarEvent = new CalendarEvent
                        {
                            UID = Args[4],
                            Summary = Args[5],
                            StartDate = Args[6],
                            EndDate = Args[7],
                            Organizer = new Organizer { CN = authenticator.UserEmailID, MailTo = authenticator.UserEmailID }
                        };
                        var calendar = Join(calendars, authenticator, Args[3]);
                        // ItemName is the calendar's name, not the event's, so every event written
                        // to one calendar goes to the same "<calendar>.ics" file.
                        Print(calendars.Write(new CalendarItem(authenticator.UserEmailID, calendarEvent) { ItemID = Args[4], ItemName = Args[3], ParentItemID = calendar.ItemID }));
                        break;
                }
                return 0;
            }
            catch (ProviderException ex)
            {
                // Prints the message chain, because a provider puts the real cause in
                // InnerException.
                for (Exception error = ex; error != null; error = error.InnerException)
                {
                    Console.Error.WriteLine(error.Message);
                }
                return 1;
            }
        }

        /// <summary>
        /// Writes each file as the engine sends a document: Write, then its bytes chunk by chunk.
        /// </summary>
        static void WriteDocuments(IAuthenticator Authenticator, string FolderName, string[] Files)
        {
            var provider = new DocumentProvider();
            // WriteChunk is called through the IDocumentProvider interface, as the tests also do.
            IDocumentProvider<DocumentItem> chunks = provider;
            var folder = Join(provider, Authenticator, FolderName);
            foreach (var FilePath in Files.Select(Path.GetFullPath))
            {
                using (var stream = File.OpenRead(FilePath))
                {
                    // The record is written with no content and with the whole length as
                    // SizeEstimate; the bytes follow only through WriteChunk.
                    var document = provider.Write(new DocumentItem(Authenticator.UserEmailID, null) { ItemID = FilePath, ItemName = Path.GetFileName(FilePath), ParentItemID = folder.ItemID, SizeEstimate = stream.Length });
                    var buffer = new byte[ChunkSize];
                    int read;
                    // Reading ends when Read returns 0, so an empty file sends no chunk at all.
                    // For a 150,000-byte file this sends chunks 0, 1 and 2 of 65,536, 65,536 and
                    // 18,928 bytes, with EndOffset values 65535, 131071 and 149999.
                    for (var Index = 0; (read = stream.Read(buffer, 0, ChunkSize)) > 0; Index++)
                    {
                        // buffer[..read] copies only the bytes just read into a new array, so each
                        // chunk keeps its own data even though buffer is reused.
                        var chunk = new ChunkData { FileData = buffer[..read], FileSize = stream.Length, ChunkIndex = Index, EndOffset = stream.Position - 1 };
                        chunks.WriteChunk(document, ref chunk);
                    }
                    Print(document);
                }
            }
        }

        /// <summary>
        /// SetAuthenticator must come before Initialize and the writes, since it sets the
        /// UserEmailID the provider stamps on items. The root folder record is written first; the
        /// named folder has no ParentItemID.
        /// </summary>
        static FolderItem Join<T>(FileSystemBaseProvider<T> Provider, IAuthenticator Authenticator, string FolderName) where T : ProviderItem
        {
            Provider.SetAuthenticator(Authenticator);
            Provider.Initialize();
            Provider.WriteFolder(new FolderItem(Authenticator.UserEmailID, null) { ItemID = FileSystemBaseProvider<T>.ROOT_FOLDER_ID });
            return Provider.WriteFolder(new FolderItem(Authenticator.UserEmailID, null) { ItemID = FolderName, ItemName = FolderName });
        }

        static void Print(ProviderItem Item)
        {
            // Casts without a check: the item returned by Write carries the stored file record in
            // Item, as the Prepare methods build it.
            Console.WriteLine(((FilesystemFile)Item.Item).Path);
        }
    }
}
