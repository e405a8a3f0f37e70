using System;

internal sealed class OidValueFactory : ValueFactoryBase
{
	/// <summary>
	/// Encode the given value for a specific oid
	/// </summary>
	/// <param name="oid">the oid type to encode for</param>
	/// <param name="value">the string value to encode</param>
	/// <returns>a decoded value for the given oid type</returns>
	public override PdfObject CreateValue(ObjectIdentifier oid, string value)
	{
		// Hash
		if (value.Length > 0 && value[0] == '#')
		{
			// Text after a leading '#' is decoded as hex. A decoding IOException becomes a plain
			// Exception naming the oid, and the original exception is not kept.
			try
			{
				return DecodeHexValue(value, 1);
			}
			catch (System.IO.IOException)
			{
				throw new Exception("can't recode value for oid " + oid.GetId());
			}
		}

		// '\' prefix
		if (value.Length > 0 && value[0] == '\\')
		{
			// Only the first backslash is removed, and only after the hash check. So "\#ab"
			// becomes the literal text "#ab" rather than a hex value.
			value = value.Substring(1);
		}

		// The oid picks the string type. Oids not listed below get a DER UTF-8 string.
		if (oid.Equals(IssuerName.EmailAddress) || oid.Equals(IssuerName.DomainComponent))
		{
			return new Utf8Text(value);
		}
		else if (oid.Equals(IssuerName.DateOfBirth))
		{
			return new Asn1GeneralizedTime(value);
		}
		else if (oid.Equals(IssuerName.Country) || oid.Equals(IssuerName.SerialNumber) || oid.Equals(IssuerName.DnQualifier) || oid.Equals(IssuerName.TelephoneNumber))
		{
			return new PrintableString(value);
		}

		return new DerUtf8String(value);
	}
}
