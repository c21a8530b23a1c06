/*
 * Builds the text of a vCard from contact fields. VCard holds the name, organisation, note and
 * link lists, and its constructor creates two Address and six ContactNumber objects that it owns.
 * ToString writes the BEGIN/END block one line at a time. It passes the card's version to
 * Address.ToString(version) for the address lines and calls ContactNumber.ToString for the phone
 * lines. Only the V4 path writes address content. The REV line is stamped with the current UTC
 * time, so two calls give different text.
 */
using System;
using System.Collections.Generic;
using System.Text;


namespace PrinoVex.Web.FileSystem.Documents.VCards {
	public class Address {
		public readonly AddressType Type;

		public bool IsDefault { get; set; }

		public string StreetAddress { get; set; }

		public string City { get; set; }

		public string PostalCode { get; set; }

		public string Country { get; set; }

		public string State { get; set; }

		public Address( AddressType Type ) {
			this.Type = Type;
		}


		/// <summary>
		/// Picks the writer for the card's version. Any other enum value gives an empty string.
		/// </summary>
		public string ToString( VCardVersion vCardVersion ) {
			switch (vCardVersion) {
				case VCardVersion.V2_1:
					return ToStringV2_1( );
				case VCardVersion.V3:
					return ToStringV3( );
				case VCardVersion.V4:
					return ToStringV4( );
				default:
					return "";
			}
		}

		public string ToStringV4( ) {
			StringBuilder sb = new StringBuilder( );
			// Builds the LABEL text by joining the parts with the two-character sequence
			// backslash-n, after turning newlines in the street into commas.
			string ADR = StreetAddress?.Replace( "\n", "," ) + "\\n" + City + "\\n" + PostalCode + "\\n" + State + "\\n" + Country;
			// The trim loops drop empty leading and trailing parts, but empty inner parts stay.
			// For example, with only City "Oslo" set, "\nOslo\n\n\n" becomes "Oslo". With every
			// field null the result is "".
			while (ADR.StartsWith( "\\n", StringComparison.Ordinal ))
				ADR = ADR.Substring( 2 );
			while (ADR.EndsWith( "\\n", StringComparison.Ordinal ))
				ADR = ADR.Substring( 0, ADR.Length - 2 );
			if (StreetAddress != null && StreetAddress.Contains( "\n" ))
                {
				// When IsDefault is set, ";PREF:1" is placed right after the TYPE value.
				sb.AppendFormat( "ADR;TYPE={0}{1};LABEL=\"{2}\";ENCODING=QUOTED-PRINTABLE:;;", Type.ToString( ), IsDefault ? ";PREF:1" : "" , ADR );
			}
			else
                {
				sb.AppendFormat("ADR;TYPE={0}{1};LABEL=\"{2}\":;;", Type.ToString(), IsDefault ? ";PREF:1" : "", ADR);
			}
			sb.Append( StreetAddress?.Replace( "\n", "=0D=0A" ) + ";" );
			sb.Append( City + ";" ); // City
			sb.Append( State + ";" ); // Region
			// AppendLine ends this line, and VCard.ToString wraps the result in another
			// AppendLine, so each address is followed by an empty line.
			sb.AppendLine( PostalCode + ";" + Country ); // Post Code & Country
			return sb.ToString( );
		}

		public string ToStringV3( ) {
			return "";
		}

		public string ToStringV2_1( ) {
			return "";
		}

	}
	public class ContactNumber {
		public ContactType Type { get; set; }

		public bool IsDefault { get; set; }

		public string Number { get; set; }

		public ContactNumber( ContactType Type ) {
			this.Type = Type;
		}

		public override string ToString( ) {
			StringBuilder sb = new StringBuilder( );
			// Fax types are written without VOICE. Replacing '_' with ';' in the enum name turns
			// WORK_FAX into "WORK;FAX".
			if (Type == ContactType.HOME_FAX || Type == ContactType.WORK_FAX)
				sb.AppendFormat( "TEL;TYPE={0}{1}:{2}", Type.ToString( )?.Replace( '_', ';' ), IsDefault ? ";PREF:1" : "", Number );
			else
				sb.AppendFormat( "TEL;TYPE={0}{1};VOICE:{2}", Type.ToString( )?.Replace( '_', ';' ), IsDefault ? ";PREF:1" : "", Number );
			return sb.ToString( );
		}
	}
	public class VCard {
		public readonly VCardVersion Version;

		public string Prefix { get; set; }

		public string Suffix { get; set; }

		public string JobTitle { get; set; }

		public string FirstName { get; set; }

		public string MiddleName { get; set; }

		public string LastName { get; set; }

		public string NickName { get; set; }

		public string BirthDate { get; set; }

		public string Organization { get; set; }

		public string Department { get; set; }

		public string Note { get; set; }

		public Address WorkAddress { get; set; }

		public Address HomeAddress { get; set; }

		public ContactNumber WorkContact { get; set; }

		public ContactNumber HomeContact { get; set; }

		public ContactNumber WorkFax { get; set; }

		public ContactNumber HomeFax { get; set; }

		public ContactNumber Mobile { get; set; }

		public ContactNumber Pager { get; set; }

		public List<string> Email { get; set; }

		public List<string> HomePage { get; set; }

		public List<string> WorkPage { get; set; }

		public byte[] Photobytes { get; set; }

		private string m_FullName;

		/// <summary>
		/// Falls back to FirstName, a space and LastName until a name is set. Setting null brings
		/// the fallback back, and with both parts null it returns " ".
		/// </summary>
		public string FullName {
			get {
				if (m_FullName != null)
					return m_FullName;
				return FirstName + " " + LastName;
			}
			set {
				m_FullName = value;
			}
		}

		/// <summary>
		/// Creating every sub-object here lets ToString call them without null checks. If any of
		/// them is later assigned null, ToString throws.
		/// </summary>
		public VCard( VCardVersion Version ) {
			this.Version = Version;

			Email = new List<string>( );
			HomePage = new List<string>( );
			WorkPage = new List<string>( );
			WorkAddress = new Address( AddressType.WORK );
			HomeAddress = new Address( AddressType.HOME );
			WorkContact = new ContactNumber( ContactType.WORK );
			HomeContact = new ContactNumber( ContactType.HOME );
			WorkFax = new ContactNumber( ContactType.WORK_FAX );
			HomeFax = new ContactNumber( ContactType.HOME_FAX );
			Mobile = new ContactNumber( ContactType.CELL );
			Pager = new ContactNumber( ContactType.PAGER );

		}

		public override string ToString( ) {
			StringBuilder sb = new StringBuilder( );
			sb.AppendLine( "BEGIN:VCARD" );
			sb.AppendLine( "VERSION:" + GetVersion( Version ) );
			sb.AppendLine( "N:" + LastName + ";" + FirstName + ";" + MiddleName + ";" + Prefix + ";" + Suffix );
			sb.AppendLine( "FN:" + FullName );
			sb.AppendLine( "NICKNAME:" + NickName );
			sb.AppendLine( "ORG:" + Organization + ";" + Department );
			sb.AppendLine( "TITLE:" + JobTitle );
			// Only notes that contain "\n" are encoded. "\r\n" is replaced first so that a CR LF
			// pair becomes a single =0D=0A. Reversing the order would leave a bare CR before each
			// =0D=0A.
			string note = Note;
			if (!string.IsNullOrEmpty(note) && note.Contains("\n"))
			{
				note = note.Replace("\r\n", "=0D=0A");
				note = note.Replace("\n", "=0D=0A");
				sb.AppendLine("NOTE;ENCODING=QUOTED-PRINTABLE:" + note);
            }
            else
            {
				sb.AppendLine("NOTE:" + note);
			}
			// Home is written before work. Fields that are not set still produce their lines with
			// empty values.
			sb.AppendLine( HomeAddress.ToString( Version ) );
			sb.AppendLine( WorkAddress.ToString( Version ) );
			sb.AppendLine( HomeContact.ToString( ) );
			sb.AppendLine( WorkContact.ToString( ) );
			sb.AppendLine( WorkFax.ToString( ) );
			sb.AppendLine( HomeFax.ToString( ) );
			sb.AppendLine( Mobile.ToString( ) );
			sb.AppendLine( Pager.ToString( ) );
			foreach (string link in HomePage) {
				sb.AppendLine( "URL;HOME:" + link );
			}
			foreach (string link in WorkPage) {
				sb.AppendLine( "URL;WORK:" + link );
			}
			foreach (string link in Email) {
				sb.AppendLine( "EMAIL;PREF;INTERNET:" + link );
			}
			sb.AppendLine( "BDAY:" + BirthDate );
			// The "o" format writes the round-trip ISO 8601 form of the current UTC time.
			sb.AppendLine( "REV:" + DateTime.UtcNow.ToString( "o" ) );
			sb.AppendLine( "END:VCARD" );
			return sb.ToString( );

		}

		/// <summary>
		/// Maps the enum to the version text. An unknown value yields "", which gives the line
		/// "VERSION:".
		/// </summary>
		public static string GetVersion( VCardVersion vCardVersion ) {
			switch (vCardVersion) {
				case VCardVersion.V2_1:
					return "2.1";
				case VCardVersion.V3:
					return "3.0";
				case VCardVersion.V4:
					return "4.0";
				default:
					return "";
			}
		}

	}
}
