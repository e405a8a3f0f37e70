using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Used to transfer a cryptocurrency.
	/// </summary>
	[ComVisible(false)]
	public class CryptoCurrencyTransfer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CryptoCurrencyTransfer"/> class.
		/// </summary>
		public CryptoCurrencyTransfer()
		{
		}

		/// <summary>
		/// A new instance is Bitcoin unless Type is set, and it compares and hashes that way.
		/// </summary>
		private CryptoCurrencyType type = CryptoCurrencyType.Bitcoin;

		/// <summary>
		/// Gets or sets the cryptocurrency type.
		/// </summary>
		/// <value>The cryptocurrency type.</value>
		public CryptoCurrencyType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Gets or sets the amount of cryptocurrency.
		/// </summary>
		/// <value>The amount.</value>
		public decimal Amount { get; set; }

		/// <summary>
		/// Gets or sets the address to send.
		/// </summary>
		/// <value>The address.</value>
		public string Address { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message { get; set; }

		/// <summary>
		/// Custom type name
		/// </summary>
		public string CustomType { get; set; }

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var cryptoTransfer = obj as CryptoCurrencyTransfer;
			if (cryptoTransfer == null)
			{
				return false;
			}

			// CustomType treats null and empty as the same, while Address and Message do not.
			// Amount uses decimal equality, so 1.0m equals 1.00m.
			return Type == cryptoTransfer.Type
				&& Amount == cryptoTransfer.Amount
				&& Address == cryptoTransfer.Address
				&& Message == cryptoTransfer.Message
				&& (CustomType == cryptoTransfer.CustomType || (string.IsNullOrEmpty(CustomType) && string.IsNullOrEmpty(cryptoTransfer.CustomType)));
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Uses the first nonzero hash among Type, Address, Amount and Message. An enum hashes
			// to its underlying value, so only a type whose value is zero falls through to
			// Address. CustomType is never hashed, which keeps this consistent with Equals
			// treating null and empty CustomType alike.
			var hashCode = Type.GetHashCode();
			if (hashCode == 0)
			{
				hashCode = Address?.GetHashCode() ?? 0;
			}

			if (hashCode == 0)
			{
				hashCode = Amount.GetHashCode();
			}

			if (hashCode == 0)
			{
				hashCode = Message?.GetHashCode() ?? 0;
			}

			return hashCode;
		}
	}
}
