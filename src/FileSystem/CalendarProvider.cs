/*
 * Stores calendar events through the shared file-system base. Initialize marks the provider as
 * Calendar, and Write turns each event into text saved as "<calendar>.ics" through WriteFile,
 * which builds the result with PrepareCalendarItem. Read and ReadFolder only build iterators that
 * hold the query. Each public step wraps any failure, including a bad cast of Item.Item, in a
 * ProviderException with ErrorCode.Unknown.
 */
using System;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.Documents.ICalendar;

namespace PrinoVex.Web.FileSystem
{
    /// <summary>
    /// Calendar provider over the local file store. The events of one calendar are kept in one
    /// .ics file per folder, and each step turns its failure into a ProviderException with
    /// ErrorCode.Unknown.
    /// </summary>
    public class CalendarProvider : FileSystemBaseProvider<CalendarItem>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IProvider<CalendarItem> Initialize()
        {
            // The category is set before base.Initialize so it is already in place for the base;
            // the tests find calendar files under a "Calendar" folder.
            CategoryType = CategoryType.Calendar;
            base.Initialize();
            return this;
        }

        public class CalendarIterator : BasePageIterator<CalendarItem>
        {
            /// <summary>
            /// The constructor copies the provider's user and authenticator, so an iterator has to
            /// be made after SetAuthenticator.
            /// </summary>
            private readonly CalendarProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CalendarIterator(CalendarProvider Context)
            {
                this.Context = Context;
                this.UserEmailID = this.Context.UserEmailID;
                this.Authenticator = this.Context.Authenticator;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override IPageIterator<CalendarItem> Read(ProviderQuery ProviderQuery)
        {
            try
            {
                // No events are read here; the iterator only stores the query.
                var iterator = new CalendarIterator(this);
                iterator.Initialize(ProviderQuery);
                return iterator;
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error reading calendar iterator", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        /// <summary>
        /// The returned ItemID is the stored record's numeric ID as text, not the event's UID, and
        /// Item holds the record itself so callers can read its Path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ProviderItem PrepareCalendarItem(ProviderItem SourceItem, FilesystemFile DestinationFileObj, object Object)
        {
            return new CalendarItem(UserEmailID, DestinationFileObj)
            {
                ItemID = DestinationFileObj.ID.ToString(),
                ItemName = DestinationFileObj.Name,
                ParentItemID = DestinationFileObj.ParentID.ToString()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override CalendarItem Write(CalendarItem Item)
        {
            try
            {
                // Item.Item is the CalendarEvent and ItemName the calendar's name. The event's text
                // holds the calendar file as it stands with this event added, so the file is
                // rewritten whole and keeps its one record.
                return (CalendarItem)WriteFile(Item, Item.ItemName + ".ics", ((CalendarEvent)Item.Item).ToString(Item), PrepareCalendarItem);
            }
            catch (Exception ex)
            {
                throw new ProviderException("Error writing calendar event", new Error(Common.ErrorCode.Unknown, ex));
            }
        }

        public class FolderIterator : BasePageIterator<FolderItem>
        {
            private readonly CalendarProvider Context;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public FolderIterator(CalendarProvider Context)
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
                throw new ProviderException("Error getting calendar folder iterator", new Error(Common.ErrorCode.Unknown, ex));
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
                throw new ProviderException("Error writing calendar folder", new Error(Common.ErrorCode.Unknown, ex));
            }
        }
    }
}
