/*
 * Holds the fields of a contact card and gives it value equality, so two cards compare by content
 * rather than by reference.
 */
namespace GalnoRas.Signature.Domain.Extensions
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public sealed class MeCard
    {
        public string Name { get; set; }

        public string Nickname { get; set; }

        public string Phone { get; set; }

        public string AltPhone { get; set; }

        public string Reading { get; set; }

        public string Email { get; set; }

        public string Note { get; set; }

        public string Url { get; set; }

        public Address Address { get; set; }

        public System.DateTime? BirthDay { get; set; }

        public override bool Equals(object obj)
        {
            // The "as" cast yields null both for a null argument and for any object that is not a
            // MeCard, so both cases return false.
            var meCard = obj as MeCard;
            if (meCard == null)
            {
                return false;
            }

            // String == compares by value, and two nulls count as equal. For the nullable
            // BirthDay, two nulls are equal, but null against a date is not. The address
            // comparison is delegated to Address.AreEqual.
            bool result = this.Name == meCard.Name
                          && this.Nickname == meCard.Nickname
                          && this.Phone == meCard.Phone
                          && this.AltPhone == meCard.AltPhone
                          && this.Reading == meCard.Reading
                          && this.Email == meCard.Email
                          && this.Note == meCard.Note
                          && this.Url == meCard.Url
                          && this.BirthDay == meCard.BirthDay
                          && Address.AreEqual(this.Address, meCard.Address);
            return result;
        }

        public override int GetHashCode()
        {
            // Only Name and Address feed the hash, with a null Name counting as 0. Cards that
            // differ only in the other fields therefore share a hash. A card with no name and no
            // address hashes to 0.
            int hash = (this.Name == null) ? 0 : this.Name.GetHashCode();
            if (this.Address != null)
            {
                hash += this.Address.GetHashCode();
            }

            return hash;
        }
    }
}
