/*
 * Holds one FB2 person record as a custom package of type Fb2, with seven string values kept under
 * fixed keys. The constructor fills every key at once, the read-only properties fetch each key and
 * convert it to string, and the internal setters replace a single key after construction. Each
 * getter and setter pair relies on spelling its key identically.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Ebook.Fb2
{
    /// <summary>
    /// Represents Fb2 author.
    /// </summary>
    [ComVisible(false)]
    public class Fb2Author : Common.CustomPackage
    {
        /// <summary>
        /// Creates new instance
        /// </summary>
        public Fb2Author(string firstName, string middleName, string lastName, string nickName, string homePage, string email, string id)
            : base(Common.MetadataType.Fb2)
        {
            // Each of the seven arguments is passed to SetValue, in the same order as the
            // properties below.
            SetValue("first-name", firstName);
            SetValue("middle-name", middleName);
            SetValue("last-name", lastName);
            // This key is written as nickname without a hyphen, unlike first-name or home-page,
            // and NickName and SetNickName use the same spelling.
            SetValue("nickname", nickName);
            SetValue("home-page", homePage);
            SetValue("email", email);
            SetValue("id", id);
        }

        /// <summary>
        /// Gets first name.
        /// </summary>
        public string FirstName
        {
            get { return GetValue("first-name").ToClass<string>(); }
        }

        /// <summary>
        /// Setters are internal, so code outside the assembly can read these values but set them
        /// only through the constructor.
        /// </summary>
        internal void SetFirstName(string value)
        {
            SetValue("first-name", value);
        }

        /// <summary>
        /// Gets middle name.
        /// </summary>
        public string MiddleName
        {
            get { return GetValue("middle-name").ToClass<string>(); }
        }

        internal void SetMiddleName(string value)
        {
            SetValue("middle-name", value);
        }

        /// <summary>
        /// Gets last name.
        /// </summary>
        public string LastName
        {
            get { return GetValue("last-name").ToClass<string>(); }
        }

        internal void SetLastName(string value)
        {
            SetValue("last-name", value);
        }

        /// <summary>
        /// Gets nick name.
        /// </summary>
        public string NickName
        {
            get { return GetValue("nickname").ToClass<string>(); }
        }

        internal void SetNickName(string value)
        {
            SetValue("nickname", value);
        }

        /// <summary>
        /// Gets home page.
        /// </summary>
        public string HomePage
        {
            get { return GetValue("home-page").ToClass<string>(); }
        }

        internal void SetHomePage(string value)
        {
            SetValue("home-page", value);
        }

        /// <summary>
        /// Gets email.
        /// </summary>
        public string Email
        {
            get { return GetValue("email").ToClass<string>(); }
        }

        internal void SetEmail(string value)
        {
            SetValue("email", value);
        }

        /// <summary>
        /// Gets id.
        /// </summary>
        public string Id
        {
            get { return GetValue("id").ToClass<string>(); }
        }

        internal void SetId(string value)
        {
            SetValue("id", value);
        }
    }
}
