namespace PrinoVex.Web.FileSystem.Documents.ICalendar
{
    /// <summary>
    /// Describes whether the event is available or busy.
    /// Currently there are two supported options: 
    /// <list type="bullet">
    /// <item>
    /// <description>
    ///  TRANSPARENT - Which represents a free time block
    /// and is shown as <strong>Free</strong> in iCal
    /// </description></item>
    /// <item><description>
    /// OPAQUE - Which represents a busy time block and is
    /// shown as <strong>Busy</strong> in iCal</description></item>
    /// </list>
    /// </summary>
    public enum Transparency
    {
        /// <summary>
        /// Which represents a free time block and is shown as <strong>Free</strong> in iCal
        /// </summary>
        TRANSPARENT,
        /// <summary>
        /// Which represents a busy time block and is
        /// shown as <strong>Busy</strong> in iCal
        /// </summary>
        OPAQUE
    }

    /// <summary>
    /// Event status values; NONE is last, so the default zero is TENTATIVE, not NONE.
    /// </summary>
    public enum EventStatus
    {
        /// <summary>
        /// Members have no explicit numbers, so reordering them changes any stored or cast integer
        /// values.
        /// </summary>
        TENTATIVE,
        CONFIRMED,
        CANCELLED,
        /// <summary>
        /// NONE stands for an event with no status set, distinct from the three named states.
        /// </summary>
        NONE
    }

    /// <summary>
    /// Defines the visibility level of an invitation.  
    /// Currently there are three supported options: 
    ///  <list type="table">
    ///  <listheader>
    ///     <term>Visibility</term>
    ///     <description>View Access Permission</description>
    ///  </listheader>
    ///  <item>
    ///  <term>PUBLIC</term>
    ///  <description>The invitation is visible to anyone who can access the file.</description>
    ///  </item>
    ///  <item> 
    ///  <term> PRIVATE</term>
    ///  <description>The invitation is visible only to its organizer, any invited attendees, and any recipient of a cancellation or decline message.</description>
    ///  </item>   
    ///  <item> 
    ///  <term>CONFIDENTIAL </term>
    ///  <description>The invitation is visible only to its organizer.</description>
    ///  </item>   
    /// </list>
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// The invitation is visible to anyone who can access the file.
        /// </summary>
        PUBLIC,
        /// <summary>
        /// The invitation is visible only to its organizer, any invited attendees, and any recipient of a cancellation or decline message.
        /// </summary>
        PRIVATE,
        /// <summary>
        /// The invitation is visible only to its organizer.
        /// </summary>
        CONFIDENTIAL
    }
}
