/*
 * Enumerations for vCard version, phone or fax contact kinds and address kinds, numbered
 * implicitly from zero.
 */
namespace PrinoVex.Web.FileSystem.Documents.VCards
{
    public enum VCardVersion
    {
        V2_1,
        V3,
        V4
    };
    public enum ContactType
    {
        HOME,
        WORK,
        WORK_FAX,
        HOME_FAX,
        CELL,  // mobile
        PAGER
    }

    public enum AddressType
    { 
        HOME,
        WORK
    }
}
