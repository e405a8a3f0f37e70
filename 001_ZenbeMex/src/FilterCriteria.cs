using System;
using System.Collections.Generic;

/// <summary>
/// Represents the criteria a certificate must meet to be accepted.
/// </summary>
internal sealed class FilterCriteria : IAcceptor2<CertificateInfo>, ICloneable, ISourceProvider
{
	/// <summary>
	/// Initializes a new instance of the <see cref="FilterCriteria"/> class.
	/// </summary>
	public FilterCriteria()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FilterCriteria"/> class as a copy of the given criteria.
	/// </summary>
	public FilterCriteria(FilterCriteria source)
	{
		// The accessors copy the name list and the key, so the copy gets its own list and array.
		// The remaining reference values are shared with the source.
		this.mSource = source.GetSource();
		this.mValidAt = source.ValidAt();
		this.mSubjectNames = source.SubjectNames();
		this.mUpperBound = source.UpperBound();
		this.mLowerBound = source.LowerBound();
		this.mRequireValue = source.RequireValue();
		this.mForbidValue = source.ForbidValue();
		this.mMaximumValue = source.MaximumValue();
		this.mKind = source.Kind();
		this.mCheckKey = source.CheckKey();
		this.mKey = source.Key();
	}

	/// <summary>
	/// Creates an exact copy of the criteria.
	/// </summary>
	public object Clone()
	{
		return new FilterCriteria(this);
	}

	#region Accessors

	/// <summary>
	/// The item the criteria were taken from.
	/// </summary>
	public ContentItem2 GetSource()
	{
		return mSource;
	}

	public void SetSource(ContentItem2 value)
	{
		mSource = value;
	}

	/// <summary>
	/// The moment at which the certificate must be valid. NULL means no restriction.
	/// </summary>
	public DateTime? ValidAt()
	{
		return mValidAt;
	}

	public void SetValidAt(DateTime? value)
	{
		mValidAt = value;
	}

	/// <summary>
	/// The certificate subject must match one of these names.
	/// NULL means no restriction.
	/// </summary>
	public IList<CertificateChain2> SubjectNames()
	{
		// Returns a copy, so changes to the returned list do not affect the criteria.
		return mSubjectNames == null ? null : new List<CertificateChain2>(mSubjectNames);
	}

	public void SetSubjectNames(IList<CertificateChain2> value)
	{
		// Stores a copy, so the caller can keep changing its own list.
		mSubjectNames = value == null ? null : new List<CertificateChain2>(value);
	}

	/// <summary>
	/// The largest accepted value. NULL means no restriction.
	/// </summary>
	public BigNumber UpperBound()
	{
		return mUpperBound;
	}

	public void SetUpperBound(BigNumber value)
	{
		mUpperBound = value;
	}

	/// <summary>
	/// The smallest accepted value. NULL means no restriction.
	/// </summary>
	public BigNumber LowerBound()
	{
		return mLowerBound;
	}

	public void SetLowerBound(BigNumber value)
	{
		mLowerBound = value;
	}

	public DocumentSecurity Kind()
	{
		return mKind;
	}

	public void SetKind(DocumentSecurity value)
	{
		mKind = value;
	}

	/// <summary>
	/// If true then certificates carrying the value are rejected.
	/// </summary>
	public bool ForbidValue()
	{
		return mForbidValue;
	}

	public void SetForbidValue(bool value)
	{
		mForbidValue = value;
	}

	/// <summary>
	/// If true then certificates without the value are rejected.
	/// </summary>
	public bool RequireValue()
	{
		return mRequireValue;
	}

	public void SetRequireValue(bool value)
	{
		mRequireValue = value;
	}

	/// <summary>
	/// The expected key data.
	/// </summary>
	public byte[] Key()
	{
		return ByteArrayHelper.Copy(mKey);
	}

	public void SetKey(byte[] value)
	{
		mKey = ByteArrayHelper.Copy(value);
	}

	/// <summary>
	/// If true then the key data of the certificate is checked.
	/// </summary>
	public bool CheckKey()
	{
		return mCheckKey;
	}

	public void SetCheckKey(bool value)
	{
		mCheckKey = value;
	}

	/// <summary>
	/// The largest accepted value of the optional entry. NULL means no restriction.
	/// </summary>
	public BigNumber MaximumValue()
	{
		return mMaximumValue;
	}

	public void SetMaximumValue(BigNumber value)
	{
		mMaximumValue = value;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Checks whether the given certificate meets the criteria.
	/// </summary>
	public bool Accept(CertificateInfo other)
	{
		if (other == null)
			return false;

		// see if the validity requirement matches
		if (mValidAt.HasValue)
		{
			DateTime date = mValidAt.Value;
			DateTime notBefore = other.GetNotBefore();
			DateTime? notAfter = other.GetNotAfter();
			// The validity window is half-open: a certificate is accepted from its start moment
			// inclusive up to its end moment exclusive. With a window of 1 Jan to 31 Jan, 1 Jan
			// passes and 31 Jan fails. A certificate without an end moment is always rejected
			// here.
			if (date.CompareTo(notBefore) < 0 || !notAfter.HasValue || date.CompareTo(notAfter.Value) >= 0)
				return false;
		}

		if (mSubjectNames != null)
		{
			// see if the subject is one of the names allowed
			CertificateChain2 subject = other.GetSubjectName();
			bool flag = false;
			foreach (CertificateChain2 item in mSubjectNames)
			{
				// One matching name is enough. A non-null but empty list rejects every
				// certificate.
				if (item.Matches(subject, true))
				{
					flag = true;
					break;
				}
			}
			if (!flag)
				return false;
		}

		// Setting either bound makes the entry mandatory, so a certificate without it is rejected
		// even when only one bound is set.
		if (mUpperBound != null || mLowerBound != null)
		{
			ByteSource2 data = other.GetExtension(OrderedMap2.ConstantKey8);
			if (data == null)
				return false;

			BigNumber value = HeaderBlock.Parse(KeyConverter.ComputeThumbprint(data)).GetValue();
			if (mUpperBound != null && value.CompareTo(mUpperBound) > 0)
				return false;
			if (mLowerBound != null && value.CompareTo(mLowerBound) < 0)
				return false;
		}

		HeaderBlock header = null;
		try
		{
			ByteSource2 data2 = other.GetExtension(OrderedMap2.ConstantKey12);
			if (data2 != null)
				header = HeaderBlock.Parse(KeyConverter.ComputeThumbprint(data2));
		}
		catch (Exception)
		{
			// A parse failure rejects the whole certificate rather than being treated as an absent
			// entry.
			return false;
		}

		// RequireValue rejects certificates without the entry and ForbidValue rejects those that
		// have it, so setting both rejects everything.
		if (header == null)
		{
			if (RequireValue())
				return false;
		}
		else
		{
			if (ForbidValue())
				return false;
			if (mMaximumValue != null && header.GetValue().CompareTo(mMaximumValue) > 0)
				return false;
		}

		if (mCheckKey)
		{
			ByteSource2 keyData = other.GetExtension(OrderedMap2.ConstantKey13);
			// With key checking on and no expected key, the certificate must not carry the key
			// entry at all.
			if (mKey == null)
			{
				if (keyData != null)
					return false;
			}
			else if (keyData == null || !ByteArrayHelper.AreEqual(keyData.ToArray(), mKey))
				return false;
		}

		return true;
	}

	#endregion

	private ContentItem2 mSource;

	private DateTime? mValidAt;

	private IList<CertificateChain2> mSubjectNames;

	private BigNumber mUpperBound;

	private BigNumber mLowerBound;

	private DocumentSecurity mKind;

	private bool mForbidValue;

	private bool mRequireValue;

	private byte[] mKey;

	private bool mCheckKey;

	private BigNumber mMaximumValue;
}
