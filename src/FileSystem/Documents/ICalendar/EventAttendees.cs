/*
 * Holds the CN, mail address, role and status that CalendarEvent writes into one ATTENDEE line.
 */
namespace PrinoVex.Web.FileSystem.Documents.ICalendar
{
    public class EventAttendees
    {
        public string CN { get; set; }
        public string MailTo { get; set; }
        public EventStatus PartStatus { get; set; }
        public string Role { get; set; }
    }
}
