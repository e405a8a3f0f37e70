/*
 * Decides whether a DatedEntry meets a set of optional criteria held in settable fields: a point
 * in time inside the entry's validity window, membership in a policy list, bounds on a version
 * value, rules on whether a header part is present, and a key identifier compared with
 * ByteUtil.mha. Matches checks the criteria in turn and skips any whose field is null or false. It
 * returns false at the first criterion that fails. The copy constructor, used by Clone, rebuilds a
 * selector from the other's getters, so the policy list and key identifier pass through the same
 * StreamUtil and ByteUtil calls as their setters.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal sealed class CertificateSelector : ieg, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CertificateData subject;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TimestampHolder validityPeriod;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICollection policyList;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BigNumber2 minimumVersion;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BigNumber2 maximumVersion;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private SourceContext nameMatcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool requirePresentPrivateKeyPeriod;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool requireAbsentPrivateKeyPeriod;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private byte[] subjectKeyIdentifier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool matchSubjectKeyIdentifier;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BigNumber2 privateKeyMaximumVersion;

	public CertificateSelector(CertificateSelector other)
	{
		subject = other.GetSubject();
		validityPeriod = other.GetValidityPeriod();
		policyList = other.GetPolicyList();
		minimumVersion = other.GetMinimumVersion();
		maximumVersion = other.GetMaximumVersion();
		requireAbsentPrivateKeyPeriod = other.GetRequireAbsentPrivateKeyPeriod();
		requirePresentPrivateKeyPeriod = other.GetRequirePresentPrivateKeyPeriod();
		privateKeyMaximumVersion = other.GetPrivateKeyMaximumVersion();
		nameMatcher = other.GetNameMatcher();
		matchSubjectKeyIdentifier = other.GetMatchSubjectKeyIdentifier();
		subjectKeyIdentifier = other.GetSubjectKeyIdentifier();
	}

	public object Clone()
	{
		return new CertificateSelector(this);
	}

	public CertificateData GetSubject()
	{
		return subject;
	}

	public void SetSubject(CertificateData value)
	{
		subject = value;
	}

	public TimestampHolder GetValidityPeriod()
	{
		return validityPeriod;
	}

	public void SetValidityPeriod(TimestampHolder value)
	{
		validityPeriod = value;
	}

	public ICollection GetPolicyList()
	{
		return StreamUtil.CopyToList(policyList);
	}

	public void SetPolicyList(ICollection value)
	{
		policyList = StreamUtil.CopyToList(value);
	}

	public BigNumber2 GetMinimumVersion()
	{
		return minimumVersion;
	}

	public void SetMinimumVersion(BigNumber2 value)
	{
		minimumVersion = value;
	}

	public BigNumber2 GetMaximumVersion()
	{
		return maximumVersion;
	}

	public void SetMaximumVersion(BigNumber2 value)
	{
		maximumVersion = value;
	}

	public SourceContext GetNameMatcher()
	{
		return nameMatcher;
	}

	public void SetNameMatcher(SourceContext value)
	{
		nameMatcher = value;
	}

	public bool GetRequirePresentPrivateKeyPeriod()
	{
		return requirePresentPrivateKeyPeriod;
	}

	public void SetRequirePresentPrivateKeyPeriod(bool value)
	{
		requirePresentPrivateKeyPeriod = value;
	}

	public bool GetRequireAbsentPrivateKeyPeriod()
	{
		return requireAbsentPrivateKeyPeriod;
	}

	public void SetRequireAbsentPrivateKeyPeriod(bool value)
	{
		requireAbsentPrivateKeyPeriod = value;
	}

	public byte[] GetSubjectKeyIdentifier()
	{
		return ByteUtil.mhb(subjectKeyIdentifier);
	}

	public void SetSubjectKeyIdentifier(byte[] value)
	{
		subjectKeyIdentifier = ByteUtil.mhb(value);
	}

	public bool GetMatchSubjectKeyIdentifier()
	{
		return matchSubjectKeyIdentifier;
	}

	public void SetMatchSubjectKeyIdentifier(bool value)
	{
		matchSubjectKeyIdentifier = value;
	}

	public BigNumber2 GetPrivateKeyMaximumVersion()
	{
		return privateKeyMaximumVersion;
	}

	public void SetPrivateKeyMaximumVersion(BigNumber2 value)
	{
		privateKeyMaximumVersion = value;
	}

	public bool Matches(object obj)
	{
		// An object that is not a DatedEntry, null included, never matches.
		if (!(obj is DatedEntry entry))
		{
			return false;
		}
		if (validityPeriod != null)
		{
			DateTime notBefore = entry.agqo();
			TimestampHolder notAfter = entry.agqp();
			DateTime validAt = validityPeriod.GetTimestamp();
			// The instant must fall in [notBefore, notAfter): equal to notBefore passes and equal
			// to notAfter fails. An entry with no notAfter is rejected whenever validityPeriod is
			// set.
			if (validAt.CompareTo(notBefore) < 0 || (notAfter == null || validAt.CompareTo(notAfter.GetTimestamp()) >= 0))
			{
				return false;
			}
		}
		if (policyList != null)
		{
			AlternateKey policy = entry.agqn();
			bool found = false;
			foreach (AlternateKey item in policyList)
			{
				// The search ends at the first list item whose noh call accepts the entry's
				// policy, so an empty list rejects every entry.
				if (item.noh(policy, true))
				{
					found = true;
					break;
				}
			}
			if (!found)
			{
				return false;
			}
		}
		if (minimumVersion != null || maximumVersion != null)
		{
			BlobValue versionValue = entry.afwm(AlertData.bozc);
			// Once either bound is set, an entry that lacks the version part is rejected outright.
			if (versionValue == null)
			{
				return false;
			}
			BigNumber2 version = Header.abwv(StructureConverter.ToStructured(versionValue)).abww();
			// The sign of anwc decides rejection: a positive result against the minimum fails, and
			// so does a negative result against the maximum.
			if (minimumVersion != null && version.anwc(minimumVersion) > 0)
			{
				return false;
			}
			if (maximumVersion != null && version.anwc(maximumVersion) < 0)
			{
				return false;
			}
		}
		Header header = null;
		try
		{
			BlobValue headerValue = entry.afwm(AlertData.bozg);
			if (headerValue != null)
			{
				header = Header.abwv(StructureConverter.ToStructured(headerValue));
			}
		}
		catch (Exception)
		{
			// Any exception while reading or converting the header part rejects the entry instead
			// of being passed on.
			return false;
		}
		if (header == null)
		{
			// With no header part, the entry fails only when the absent flag is set. With a header
			// part, it fails when the present flag is set or when anwc of its abww value against
			// privateKeyMaximumVersion is positive.
			if (GetRequireAbsentPrivateKeyPeriod())
			{
				return false;
			}
		}
		else
		{
			if (GetRequirePresentPrivateKeyPeriod())
			{
				return false;
			}
			if (privateKeyMaximumVersion != null && header.abww().anwc(privateKeyMaximumVersion) > 0)
			{
				return false;
			}
		}
		if (matchSubjectKeyIdentifier)
		{
			BlobValue keyIdentifierValue = entry.afwm(AlertData.bozh);
			// A null stored identifier means the entry must carry no identifier part. Otherwise
			// the entry must carry one that ByteUtil.mha accepts against the stored bytes.
			if (subjectKeyIdentifier == null)
			{
				if (keyIdentifierValue != null)
				{
					return false;
				}
			}
			else if (keyIdentifierValue == null || !ByteUtil.mha(keyIdentifierValue.bjvb(), subjectKeyIdentifier))
			{
				return false;
			}
		}
		return true;
	}
}
