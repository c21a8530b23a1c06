/*
 * Turns one event into iCalendar text for a CalendarItem. ToString finds the item's parent folder
 * through a FileSystemRepository and looks for an .ics file with the item's name there. If that
 * file exists, its content minus the closing END:VCALENDAR becomes the start of the text;
 * otherwise a new VCALENDAR header starts it. The new VEVENT and a closing line follow. The text
 * is only returned, not written back, and property values are inserted as stored, without escaping
 * or reformatting.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PrinoVex.Web.Common;
using System.IO;
using PrinoVex.Web.FileSystem.DataProvider.Repositories;

namespace PrinoVex.Web.FileSystem.Documents.ICalendar
{
    public class CalendarEvent
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DateStamp { get; set; }
        public string Sequence { get; set; }
        public string UID { get; set; }
        public Organizer Organizer { get; set; }
        public Visibility Visibility { get; set; }
        public string CreatedDateTime { get; set; }
        public string Description { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public EventStatus Status { get; set; }
        public string Summary { get; set; }
        public Transparency Transp { get; set; }
        public bool HasAttachments { get; set; }
        public List<EventAttendees> Attendees { get; set; }

        /// <summary>
        /// Item must supply UserEmailID, ParentItemID and ItemName; the first two locate the
        /// folder, the last names the file.
        /// </summary>
        public string ToString(CalendarItem Item)
        {
            FileSystemRepository oRepo = new FileSystemRepository(Item.UserEmailID);
            var oFolder = oRepo.FolderRepo.GetByID(Item.ParentItemID);
            StringBuilder sb = new StringBuilder();
            // For folder path /backup/Cal and item name Weekly this gives /backup/Cal/Weekly.ics,
            // joined with the platform's separator.
            string Path = oFolder.Path + System.IO.Path.DirectorySeparatorChar + Item.ItemName+ ".ics";
            if (!File.Exists(Path))
            {
                sb.AppendLine("BEGIN:VCALENDAR");
                sb.AppendLine("VERSION:2.0");
            }
            else
            {
                string Content = File.ReadAllText(Path);
                // TrimEnd treats its argument as a set of characters and strips any trailing run
                // of them, which removes the old closing line and its line break so the new event
                // lands inside the calendar.
                sb.AppendLine(Content.TrimEnd("END:VCALENDAR\r\n".ToCharArray()));
            }
            
            sb.AppendLine("BEGIN:VEVENT");
            sb.AppendLine("UID:" + UID);
            sb.AppendLine("CLASS:" + Visibility);
            sb.AppendLine("DTSTAMP:" + DateStamp);
            sb.AppendLine("ORGANIZER;CN=" + Organizer.CN + ":MAILTO:" + Organizer.MailTo);
            // A null Attendees list writes no ATTENDEE lines; Organizer is read without such a
            // check.
            if (Attendees != null)
            {
                foreach (var oAttendee in Attendees)
                {
                    // PARTSTAT has no CONFIRMED or CANCELLED; they are written as ACCEPTED and DECLINED.
                    var PartStatus = oAttendee.PartStatus == EventStatus.CONFIRMED ? "ACCEPTED" : oAttendee.PartStatus == EventStatus.CANCELLED ? "DECLINED" : oAttendee.PartStatus.ToString();
                    sb.AppendLine("ATTENDEE;ROLE=" + oAttendee.Role + ";PARTSTAT=" + PartStatus + ";CN=" + oAttendee.CN + ":MAILTO:" + oAttendee.MailTo);
                }
            }
            // VALUE=DATE means a date-only YYYYMMDD value in iCalendar, so StartDate and EndDate
            // should hold that form.
            sb.AppendLine("DTSTART;VALUE=DATE:" + StartDate);
            sb.AppendLine("DTEND;VALUE=DATE:" + EndDate);
            sb.AppendLine("CREATED:" + CreatedDateTime);
            sb.AppendLine("SUMMARY:" + Summary);
            sb.AppendLine("DESCRIPTION:" + Description);
            sb.AppendLine("LAST-MODIFIED:" + LastModified);
            sb.AppendLine("LOCATION:" + Location);
            sb.AppendLine("SEQUENCE:" + Sequence);
            // Enum ToString writes the member name, so a status of CONFIRMED becomes
            // STATUS:CONFIRMED.
            sb.AppendLine("STATUS:" + Status.ToString());
            sb.AppendLine("TRANSP:" + Transp.ToString());
            sb.AppendLine("END:VEVENT");
           
            // Written in both branches, since any existing closing line was stripped above.
            sb.AppendLine("END:VCALENDAR");
            return sb.ToString();
        }
    }
}
