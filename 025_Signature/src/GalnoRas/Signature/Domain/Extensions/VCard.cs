using System;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Represents visiting card (not fully implemented) <see cref="http://tools.ietf.org/html/rfc2426"/>
    /// </summary>
    public class VCard
    {
        #region Private Fields

        /// <summary>
        /// Every field starts null, including HomeAddress and WorkAddress, so an Address must be
        /// assigned before its parts can be set. BirthDay is nullable, and null means no date was
        /// given.
        /// </summary>
        private string firstName;
        private string middleName;
        private string lastName;
        private string initials;
        private string company;
        private string jobTitle;
        private Address homeAddress;
        private Address workAddress;
        private string homePhone;
        private string workPhone;
        private string email;
        private string url;
        private DateTime? birthDay;
        private string version;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VCard" /> class.
        /// </summary>
        public VCard()
        {
            // The only value set at construction is the string "2.1". SetRawData stores it in the
            // version field, and GetRawData returns it unchanged.
            this.SetRawData("2.1");
        }
        #endregion

        #region Properties

        /// <summary>
        ///    The given name or first name in a <see cref="N"/> or <see cref="FN"/> property.
        /// </summary>
        /// <value>The given name.</value>
        public string FirstName
        {
            get { return this.firstName; }
            set { this.firstName = value; }
        }
        /// <summary>
        ///    An additional name or middle name in a <see cref="N"/> or <see cref="FN"/> property.
        /// </summary>
        /// <value>The middle name.</value>
        public string MidddleName
        {
            get { return this.middleName; }
            set { this.middleName = value; }
        }

        /// <summary>
        ///    The family name or last name in a <see cref="N"/> or <see cref="FN"/> property.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            get { return this.lastName; }
            set { this.lastName = value; }
        }

        /// <summary>
        /// Gets or sets the initials.
        /// </summary>
        /// <value>The initials.</value>
        public string Initials
        {
            get { return this.initials; }
            set { this.initials = value; }
        }
        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        /// <value>The company.</value>
        public string Company
        {
            get { return this.company; }
            set { this.company = value; }
        }

        /// <summary>
        /// Gets or sets the job title.
        /// </summary>
        /// <value>The job title.</value>
        public string JobTitle
        {
            get { return this.jobTitle; }
            set { this.jobTitle = value; }
        }
        /// <summary>
        /// Gets or sets the home address.
        /// </summary>
        /// <value>The home address.</value>
        public Address HomeAddress
        {
            get { return this.homeAddress; }
            set { this.homeAddress = value; }
        }
        /// <summary>
        /// Gets or sets the work address.
        /// </summary>
        /// <value>The work address.</value>
        public Address WorkAddress
        {
            get { return this.workAddress; }
            set { this.workAddress = value; }
        }

        /// <summary>
        /// Gets or sets the telephone home.
        /// </summary>
        /// <value>The home phone.</value>
        public string HomePhone
        {
            get { return this.homePhone; }
            set { this.homePhone = value; }
        }

        /// <summary>
        /// Gets or sets the telephone work.
        /// </summary>
        /// <value>The work phone.</value>
        public string WorkPhone
        {
            get { return this.workPhone; }
            set { this.workPhone = value; }
        }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        public string Email
        {
            get { return this.email; }
            set { this.email = value; }
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url
        {
            get { return this.url; }
            set { this.url = value; }
        }

        /// <summary>
        /// Gets or sets the birth day.
        /// </summary>
        /// <value>The birth day.</value>
        public DateTime? BirthDay
        {
            get { return this.birthDay; }
            set { this.birthDay = value; }
        }
        #endregion

        #region Helper Methods

        internal string GetRawData()
        {
            return this.version;
        }

        internal void SetRawData(string version)
        {
            this.version = version;
        }
        #endregion

    }
}
