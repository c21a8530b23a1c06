/*
 * Stores contacts through the shared file-system base. Initialize marks the provider as Contact,
 * and Write saves the VCard's text as "<ItemName>.vcf" through WriteFile, which builds the result
 * with PrepareContactItem. Read and ReadFolder only build iterators that hold the query. Each
 * public step wraps any failure, including an Item.Item that is not a VCard, in a
 * ProviderException with ErrorCode.Unknown.
 */
using System;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.Documents.VCards;

namespace PrinoVex.Web.FileSystem
{
    /// <summary>
    /// Contact provider over the local file store. Each contact is saved as a .vcf file, and each
    /// step turns its failure into a ProviderException with ErrorCode.Unknown.
    /// </summary>
    public class ContactProvider : FileSystemBaseProvider<ContactItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IProvider<ContactItem> Initialize()
        {
            // The category is set before base.Initialize; the test finds contact files under a
            // "Contact" folder.
            CategoryType = CategoryType.Contact;
            base.Initialize();
            return this;
        }

        public class ContactIterator : BasePageIterator<ContactItem>
        {
            /// <summary>
            /// The user and authenticator are copied at construction, so make the iterator only
            /// after SetAuthenticator.
            /// </summary>
            private readonly ContactProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ContactIterator(ContactProvider Context)
            {
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<ContactItem> Read(ProviderQuery ProviderQuery)
        {
            try
            {
                var iterator = new ContactIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error reading contact iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        /// <summary>
        /// The result's ItemID is the record's numeric ID as text, not the caller's ItemID (an
        /// email address in the example), and Item is the record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ProviderItem PrepareContactItem(ProviderItem SourceItem, FilesystemFile DestinationFileObj, object Object)
        {
            return new ContactItem(UserEmailID, DestinationFileObj)
            {
                ItemID = DestinationFileObj.ID.ToString(),
                ItemName = DestinationFileObj.Name,
                ParentItemID = DestinationFileObj.ParentID.ToString()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ContactItem Write(ContactItem Item)
        {
            try
            {
                // Item.Item is the VCard; its text is saved as "<ItemName>.vcf".
                return (ContactItem)WriteFile(Item, Item.ItemName + ".vcf", ((VCard)Item.Item).ToString(), PrepareContactItem);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error writing contact", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        public class FolderIterator : BasePageIterator<FolderItem>
        {
            private readonly ContactProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FolderIterator(ContactProvider Context)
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
                var iterator = new FolderIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error getting contact folder iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override FolderItem WriteFolder(FolderItem Item)
        {
            try
            {
                // The base writes the folder; this layer only wraps its failure.
                return base.WriteFolder(Item);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error writing contact folder", new Error(Common.ErrorCode.Unknown, ex));
            }
        }
    }
}
