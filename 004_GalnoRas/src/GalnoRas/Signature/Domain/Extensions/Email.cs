using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
    /// <summary>
    /// Email extension - Represents email details.
    /// </summary>
    [ComVisible(false)]
    public class Email
    {
        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>The address.</value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        public string Body { get; set; }

        /// <summary>
        /// Checks if the objects are equal. 
        /// </summary>
        /// <param name="obj">The other object to compare with.</param>
        /// <returns>Returns result of comparison.</returns>
        public override bool Equals(object obj)
        {
            Email otherObject = obj as Email;

            return otherObject != null
                   && this.Address == otherObject.Address
                   && this.Subject == otherObject.Subject
                   && this.Body == otherObject.Body;
        }

        /// <summary>
        /// Returns a hash code for the current object.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Uses the hash of the first of Address, Subject and Body that is non-null with a
            // non-zero hash. For example, a null Address and Subject "Hi" gives the hash of "Hi".
            // Equal objects hold equal strings, so the result stays consistent with Equals.
            int hash = this.Address?.GetHashCode() ?? 0;
            if (hash == 0)
            {
                hash = this.Subject?.GetHashCode() ?? 0;
            }
            if (hash == 0)
            {
                hash = this.Body?.GetHashCode() ?? 0;
            }
            return hash;
        }
    }
}
