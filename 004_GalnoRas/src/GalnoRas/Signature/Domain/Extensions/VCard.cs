using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    [ComVisible(false)]
    public class VCard
    {
        /// <summary>
        /// Gets  or sets the FirstName of the card owner
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the MidddleName of the card owner
        /// </summary>
        public string MidddleName { get; set; }

        /// <summary>
        /// Gets  or sets the LastName of the card owner
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets  or sets the Initials of the card owner
        /// </summary>
        public string Initials { get; set; }

        /// <summary>
        /// Gets  or sets the Company of the card owner
        /// </summary>
        public string Company { get; set; }
        /// <summary>
        /// Gets  or sets the JobTitle of the card owner
        /// </summary>
        public string JobTitle { get; set; }

        /// <summary>
        /// Gets  or sets the address of the card owner
        /// </summary>
        public Address HomeAddress { get; set; }

        /// <summary>
        /// Gets  or sets the WorkAddress of the card owner
        /// </summary>
        public Address WorkAddress { get; set; }

        /// <summary>
        /// Gets  or sets the Home Phonenumber of the card owner
        /// </summary>
        public string HomePhone { get; set; }

        /// <summary>
        /// Gets  or sets the work  phonenumber of the card owner
        /// </summary>
        public string WorkPhone { get; set; }

        /// <summary>
        /// Gets  or sets the celltphonenumber of the card owner
        /// </summary>
        public string CellPhone { get; set; }

        /// <summary>
        /// Gets  or sets the Email of the card owner
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets  or sets the URL of the card owner
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets  or sets the BirthDay of the card owner
        /// </summary>
        public DateTime? BirthDay { get; set; }

        /// <summary>
        /// Set to "3.0" by the constructor. Only internal code changes it, and it takes no part in
        /// Equals or GetHashCode.
        /// </summary>
        private string __Version;

        public VCard()
        {
             __Version = "3.0";
        }

        internal string GetVersion()
        {
            return __Version;
        }

        internal void SetVersion(string version)
        {
            __Version = version;
        }

        /// <summary>
        /// Short-circuits once result is false, so card is never read when obj is not a VCard. The
        /// version is not compared, so cards that differ only in version are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var card = obj as VCard;
            var result = card != null;
            // String == compares values, and two null names are equal.
            result = result && FirstName == card.FirstName;
            result = result && MidddleName == card.MidddleName;
            result = result && LastName == card.LastName;
            result = result && Initials == card.Initials;
            result = result && Company == card.Company;
            result = result && JobTitle == card.JobTitle;
            result = result && HomePhone == card.HomePhone;
            result = result && WorkPhone == card.WorkPhone;
            result = result && CellPhone == card.CellPhone;
            result = result && Email == card.Email;
            result = result && Url == card.Url;
            // Two null birthdays are equal, but a null birthday never equals one with a value.
            result = result && BirthDay == card.BirthDay;
            // Addresses are compared through Address.AreEqual, not by reference.
            result = result && Address.AreEqual(HomeAddress, card.HomeAddress);
            result = result && Address.AreEqual(WorkAddress, card.WorkAddress);
            return result;
        }

        /// <summary>
        /// Hashes only the three name fields. Equals also compares these, so equal cards always
        /// hash alike. Cards that differ only in, say, Email share a hash. The sum wraps on
        /// overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            return (LastName != null ? LastName.GetHashCode() : 0)
                  + (FirstName != null ? FirstName.GetHashCode() : 0)
                  + (MidddleName != null ? MidddleName.GetHashCode() : 0);
        }
    }
}
