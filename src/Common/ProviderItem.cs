/*
 * Carrier for one item on its way into or out of a provider. The subclasses only fix the type, so
 * a provider's type argument tells which kind it accepts. FolderItem adds Path, which the tests
 * read as the folder's directory on disk.
 */
namespace PrinoVex.Web.Common
{
    public class ProviderItem
    {
        public string UserEmailID { get; set; }
        public string ItemID { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// Holds the parent folder's ItemID as WriteFolder returned it; the Prepare methods fill it
        /// from the record's ParentID.
        /// </summary>
        public string ParentItemID { get; set; }
        public bool IsPartialData { get; set; }
        /// <summary>
        /// The expected size in bytes, set by the caller; a document written without it keeps 0.
        /// </summary>
        public long SizeEstimate { get; set; }

        /// <summary>
        /// The item's content: a message's text, a VCard, a CalendarEvent, or a stored record.
        /// </summary>
        public object Item { get; set; }

        public ProviderItem(string UserEmailID, object Item)
        {
            this.UserEmailID = UserEmailID;
            this.Item = Item;
        }
    }

    public class DocumentItem : ProviderItem
    {
        public DocumentItem(string UserEmailID, object Item) : base(UserEmailID, Item)
        {
        }
    }

    public class EmailItem : ProviderItem
    {
        public EmailItem(string UserEmailID, object Item) : base(UserEmailID, Item)
        {
        }
    }

    public class CalendarItem : ProviderItem
    {
        public CalendarItem(string UserEmailID, object Item) : base(UserEmailID, Item)
        {
        }
    }

    public class ContactItem : ProviderItem
    {
        public ContactItem(string UserEmailID, object Item) : base(UserEmailID, Item)
        {
        }
    }

    public class FolderItem : ProviderItem
    {
        public string Path { get; set; }

        public FolderItem(string UserEmailID, object Item) : base(UserEmailID, Item)
        {
        }
    }
}
