using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain.Extensions
{
	/// <summary>
	/// Address
	/// </summary>
	[ComVisible(false)]
	public sealed class Address
	{
		/// <summary>
		/// Gets or sets the street.
		/// </summary>
		/// <value>
		/// The street.
		/// </value>
		public string Street { get; set; }

		/// <summary>
		/// Gets or sets the city.
		/// </summary>
		/// <value>
		/// The city.
		/// </value>
		public string City { get; set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>
		/// The state.
		/// </value>
		public string State { get; set; }

		/// <summary>
		/// Gets or sets the ZIP.
		/// </summary>
		/// <value>
		/// The ZIP.
		/// </value>
		public string ZIP { get; set; }

		/// <summary>
		/// Gets or sets the country.
		/// </summary>
		/// <value>
		/// The country.
		/// </value>
		public string Country { get; set; }

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			var address = obj as Address;
			if (address == null)
			{
				return false;
			}

			// All five fields use string equality, which is case-sensitive. Null matches only
			// null, so a null field and an empty field are not equal.
			return Street == address.Street
				&& City == address.City
				&& State == address.State
				&& ZIP == address.ZIP
				&& Country == address.Country;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Only Street is hashed, so addresses that are equal under Equals always hash alike.
			// Addresses that differ in other fields but share a Street will collide.
			return Street?.GetHashCode() ?? 0;
		}

		/// <summary>
		/// Two nulls count as equal, and a null never equals a non-null. Only when both are present
		/// is the decision left to Equals.
		/// </summary>
		internal static bool AreEqual(Address someAddress, Address otherAddress)
		{
			var result = true;

			if (someAddress == null)
			{
				if (otherAddress != null)
				{
					result = false;
				}
			}

			if (someAddress != null && otherAddress == null)
			{
				result = false;
			}

			if (result)
			{
				if (someAddress != null)
				{
					result = someAddress.Equals(otherAddress);
				}
			}

			return result;
		}
	}
}
