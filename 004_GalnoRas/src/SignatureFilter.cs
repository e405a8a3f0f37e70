/*
 * Holds criteria for selecting revocation lists and applies them in Equals2. Equals2 accepts an
 * object only if it is a RevocationList and passes every check whose criterion is set; criteria
 * that are not set are skipped. The copy constructor reads each value through its getter, so
 * identifiers and thumbprint pass through the same helpers as the setters. Clone builds on the
 * copy constructor.
 */
using System;
using System.Collections;

internal sealed class SignatureFilter : IEqualityHelper, ICloneable
{
	private AttributeHolder signer;
	private TimestampHolder timestamp;
	private ICollection identifiers;
	private BigNumber minVersion;
	private BigNumber maxVersion;
	private IDateFieldSet policy;
	private bool requireTimestamp;
	private bool requireCertificate;
	private byte[] thumbprint;
	private bool checkThumbprint;
	private BigNumber minimumVersion;

	/// <summary>
	/// A null argument throws on the first getter call.
	/// </summary>
	public SignatureFilter(SignatureFilter other)
	{
		signer = other.GetSigner();
		timestamp = other.GetTimestamp();
		identifiers = other.GetIdentifiers();
		minVersion = other.GetMinVersion();
		maxVersion = other.GetMaxVersion();
		requireCertificate = other.GetRequireCertificate();
		requireTimestamp = other.GetRequireTimestamp();
		minimumVersion = other.GetMinimumVersion();
		policy = other.GetPolicy();
		checkThumbprint = other.GetCheckThumbprint();
		thumbprint = other.GetThumbprint();
	}

	public object Clone() => new SignatureFilter(this);

	public AttributeHolder GetSigner()
	{
		return signer;
	}

	public void SetSigner(AttributeHolder value)
	{
		signer = value;
	}

	public TimestampHolder GetTimestamp()
	{
		return timestamp;
	}

	public void SetTimestamp(TimestampHolder value)
	{
		timestamp = value;
	}

	public ICollection GetIdentifiers()
	{
		return EnvironmentHelpers.ListFromCollection(identifiers);
	}

	public void SetIdentifiers(ICollection value)
	{
		identifiers = EnvironmentHelpers.ListFromCollection(value);
	}

	public BigNumber GetMinVersion()
	{
		return minVersion;
	}

	public void SetMinVersion(BigNumber value)
	{
		minVersion = value;
	}

	public BigNumber GetMaxVersion()
	{
		return maxVersion;
	}

	public void SetMaxVersion(BigNumber value)
	{
		maxVersion = value;
	}

	public IDateFieldSet GetPolicy()
	{
		return policy;
	}

	public void SetPolicy(IDateFieldSet value)
	{
		policy = value;
	}

	public bool GetRequireTimestamp()
	{
		return requireTimestamp;
	}

	public void SetRequireTimestamp(bool value)
	{
		requireTimestamp = value;
	}

	public bool GetRequireCertificate()
	{
		return requireCertificate;
	}

	public void SetRequireCertificate(bool value)
	{
		requireCertificate = value;
	}

	public byte[] GetThumbprint()
	{
		return ArrayUtilities.CloneBytes(thumbprint);
	}

	public void SetThumbprint(byte[] value)
	{
		thumbprint = ArrayUtilities.CloneBytes(value);
	}

	public bool GetCheckThumbprint()
	{
		return checkThumbprint;
	}

	public void SetCheckThumbprint(bool value)
	{
		checkThumbprint = value;
	}

	public BigNumber GetMinimumVersion()
	{
		return minimumVersion;
	}

	public void SetMinimumVersion(BigNumber value)
	{
		minimumVersion = value;
	}

	public bool Equals2(object test)
	{
		RevocationList other = test as RevocationList;
		if (other == null)
		{
			return false;
		}

		if (timestamp != null)
		{
			DateTime time = timestamp.GetTimestamp();
			DateTime thisUpdate = other.GetThisUpdate();
			TimestampHolder nextUpdate = other.GetNextUpdate();
			// The timestamp must fall in [thisUpdate, nextUpdate): a value equal to thisUpdate
			// passes, one equal to nextUpdate fails, and a list without nextUpdate fails.
			if (time.CompareTo(thisUpdate) < 0 || nextUpdate == null || time.CompareTo(nextUpdate.GetTimestamp()) >= 0) return false;
		}

		if (identifiers != null)
		{
			IssuerName name = other.GetIssuer();
			bool match = false;
			// Each entry is cast to IssuerName; an empty collection leaves match false and rejects
			// every list.
			foreach (IssuerName subName in identifiers)
			{
				if (subName.Equivalent(name, true))
				{
					match = true;
					break;
				}
			}
			if (!match) return false;
		}

		if (minVersion != null || maxVersion != null)
		{
			// Setting either version bound requires the CrlNumber extension; the bounds are
			// inclusive, so with min 5 and max 10, number 10 passes and 11 fails.
			DerOctets2 numberValue = other.GetExtensionValue(Asn1Extension.CrlNumber);
			if (numberValue == null) return false;
			// The extension is re-encoded and read as a positive integer before the comparison.
			BigNumber number = OctetStringWrapper.FromObject(TagValueConverter.EncodeValue(numberValue)).ToPositiveBigInteger();
			if (minVersion != null && number.CompareTo(minVersion) < 0) return false;
			if (maxVersion != null && number.CompareTo(maxVersion) > 0) return false;
		}

		OctetStringWrapper indicator = null;
		try
		{
			DerOctets2 indicatorValue = other.GetExtensionValue(Asn1Extension.DeltaCrlIndicator);
			if (indicatorValue != null) indicator = OctetStringWrapper.FromObject(TagValueConverter.EncodeValue(indicatorValue));
		}
		catch (Exception)
		{
			// A failure to read or decode DeltaCrlIndicator rejects the list instead of
			// propagating.
			return false;
		}

		if (indicator == null)
		{
			// Without the indicator, a true GetRequireCertificate rejects the list.
			if (GetRequireCertificate()) return false;
		}
		else
		{
			if (GetRequireTimestamp()) return false;
			// With the indicator, a true GetRequireTimestamp rejects the list, and so does an
			// indicator value above minimumVersion; an equal value passes.
			if (minimumVersion != null && indicator.ToPositiveBigInteger().CompareTo(minimumVersion) > 0) return false;
		}

		if (checkThumbprint)
		{
			DerOctets2 pointValue = other.GetExtensionValue(Asn1Extension.IssuingDistributionPoint);
			// A null thumbprint requires the IssuingDistributionPoint extension to be absent;
			// otherwise the extension's encoded bytes must equal the thumbprint exactly.
			if (thumbprint == null)
			{
				if (pointValue != null) return false;
			}
			else if (pointValue == null || !ArrayUtilities.ByteArraysEqual(pointValue.GetEncoded(), thumbprint)) return false;
		}
		// Reaching here means every criterion that was set has matched.
		return true;
	}
}
