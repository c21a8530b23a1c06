/*
 * Stores email items the same way documents are stored. Setup tags the provider with the email
 * category. Reads and folder reads return page iterators carrying the provider's user and
 * authenticator, and writes go through the base file and folder writers. Each email becomes a file
 * named after the item with an .eml extension, written from the item's Item value taken as a
 * string. Every public operation wraps a failure in a ProviderException with ErrorCode.Unknown.
 */
using System;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.FileSystem
{
    public class EmailProvider : FileSystemBaseProvider<EmailItem>, IEmailProvider<EmailItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IProvider<EmailItem> Initialize()
        {
            // The email category is set before base initialization runs, and the provider returns
            // itself for chaining.
            CategoryType = CategoryType.Email;
            base.Initialize();
            return this;
        }

        public class EmailIterator : BasePageIterator<EmailItem>
        {
            private readonly EmailProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public EmailIterator(EmailProvider Context)
            {
                // The iterator gets the user ID and authenticator of the email provider that
                // creates it.
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<EmailItem> Read(ProviderQuery ProviderQuery)
        {
            try
            {
                var iterator = new EmailIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error reading email iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ProviderItem PrepareEmailItem(ProviderItem SourceItem, FilesystemFile DestinationFileObj, object Object)
        {
            // Callback for WriteFile that builds the returned EmailItem from the destination file
            // record alone, turning its ID and parent ID into strings.
            return new EmailItem(UserEmailID, DestinationFileObj)
            {
                ItemID = DestinationFileObj.ID.ToString(),
                ItemName = DestinationFileObj.Name,
                ParentItemID = DestinationFileObj.ParentID.ToString()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override EmailItem Write(EmailItem Item)
        {
            try
            {
                // The name gains .eml, so an item named inbox-1 is stored as inbox-1.eml. If Item
                // holds something other than a string, the cast throws InvalidCastException, which
                // is wrapped like any other failure.
                return (EmailItem)WriteFile(Item, Item.ItemName + ".eml", (string)Item.Item, PrepareEmailItem);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error wrirting email", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        public class FolderIterator : BasePageIterator<FolderItem>
        {
            private readonly EmailProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FolderIterator(EmailProvider Context)
            {
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<FolderItem> ReadFolder(ProviderQuery ProviderQuery)
        {
            try
            {
                // The folder iterator is initialized with the query before it is returned.
                var iterator = new FolderIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error getting email folder iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FolderItem WriteFolder(FolderItem Item)
        {
            try
            {
                // Passes the folder to the base writer and only wraps its errors.
                return base.WriteFolder(Item);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error writing email folder", new Error(Common.ErrorCode.Unknown, ex));
            }
        }
    }

}
