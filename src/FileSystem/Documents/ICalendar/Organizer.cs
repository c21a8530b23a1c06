/*
 * Holds the organizer's details; CalendarEvent writes only CN and MailTo, not SentBy.
 */
namespace PrinoVex.Web.FileSystem.Documents.ICalendar
{
    public class Organizer
    {
        public string CN { get; set; }
        public string MailTo { get; set; }
        public string SentBy { get; set; }
    }
}
