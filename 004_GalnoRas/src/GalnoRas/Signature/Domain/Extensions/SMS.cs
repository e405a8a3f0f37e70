/*
 * Holds a phone number and message text, and compares two instances by both values.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public class SMS
    {
        public string Number { get; set; }

        public string Message { get; set; }

        public override bool Equals(object obj)
        {
            var sms = obj as SMS;
            if (sms == null)
            {
                return false;
            }

            return this.Number == sms.Number && this.Message == sms.Message;
        }

        public override int GetHashCode()
        {
            // Adds the two string hashes, with a null string counting as 0.
            return ((this.Number == null) ? 0 : this.Number.GetHashCode()) + ((this.Message == null) ? 0 : this.Message.GetHashCode());
        }
    }
}
