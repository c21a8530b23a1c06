/*
 * Writes two events with different UIDs into the calendar "Work". It checks that they end up in
 * one record and one Work.ics file under the user's Calendar/Work folder, as two VEVENT blocks in
 * write order inside a single VCALENDAR. It also checks how an attendee's status is written.
 */
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.Documents.ICalendar;
using Xunit;

namespace Security.Tests
{
    public class CalendarProviderTests
    {
        [Fact]
        public void EventsOfOneCalendarShareOneIcsFile()
        {
            var provider = new CalendarProvider();
            var folder = Host.Join(provider, "calendar@x.org", "Work");
            CalendarItem written = null;
            foreach (var UID in new[] { "e1", "e2" })
            {
                var calendarEvent = new CalendarEvent { UID = UID, Summary = "Meeting", StartDate = "20261214", EndDate = "20261215", Organizer = new Organizer { CN = "Cal", MailTo = "calendar@x.org" }, Attendees = new() { new EventAttendees { CN = "Ada", MailTo = "ada@x.org", Role = "REQ-PARTICIPANT", PartStatus = EventStatus.CONFIRMED } } };
                written = provider.Write(new CalendarItem("calendar@x.org", calendarEvent) { ItemID = UID, ItemName = "Work", ParentItemID = folder.ItemID });
            }

            var file = (FilesystemFile)written.Item;
            Assert.Equal(Path.Combine(Host.Root, "calendar@x.org", "Calendar", "Work", "Work.ics"), file.Path);
            Assert.Equal(CategoryType.Calendar, file.CategoryType);
            // A single record after two writes shows that the second event rewrote the same file
            // and did not add another.
            Assert.Equal(1, provider.FileSystemRepo.FileRepo.GetCount());
            var lines = File.ReadAllLines(file.Path);
            // Keeps only the lines that show the block structure and the UIDs, so the order check
            // does not depend on the other properties.
            var blocks = lines.Where(Line => Line.StartsWith("BEGIN:") || Line.StartsWith("END:") || Line.StartsWith("UID:"));
            // The attendee's status CONFIRMED is written as PARTSTAT=ACCEPTED.
            Assert.Contains("ATTENDEE;ROLE=REQ-PARTICIPANT;PARTSTAT=ACCEPTED;CN=Ada:MAILTO:ada@x.org", lines);
            Assert.Equal(new[] { "BEGIN:VCALENDAR", "BEGIN:VEVENT", "UID:e1", "END:VEVENT", "BEGIN:VEVENT", "UID:e2", "END:VEVENT", "END:VCALENDAR" }, blocks);
        }
    }
}
