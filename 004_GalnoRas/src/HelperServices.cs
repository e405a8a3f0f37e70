using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Logging;
using System.Threading;

/// <summary>
/// Pdf Document Info applier. Copies non-empty PdfDocumentInfo properties from the convert options to the PDF document info.
/// </summary>
internal sealed class PdfDocumentInfoApplier : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken token = default(CancellationToken))
    {
        // Anything other than a PdfDocumentHandler paired with PdfQuavaLioptions is returned
        // unchanged, with no metadata copied.
        if (document as PdfDocumentHandler == null || options as PdfQuavaLioptions == null)
        {
            return document;
        }

        var resultExtensions = document as PdfDocumentHandler;
        var sourceExtensions = options as PdfQuavaLioptions;

        //set metadata
        DraneZo.DocumentInfo mergedMetadata = resultExtensions.GetPdfDocument().Info;
        // PdfOptions and its DocumentInfo are dereferenced with no check, so both must be non-null
        // here.
        PdfDocumentInfo sourceMetadata = sourceExtensions.PdfOptions.DocumentInfo;
        // A source field wins only when set: null dates and null or empty strings leave the PDF's
        // existing value in place, so the options can never clear a field.
        if (!string.IsNullOrEmpty(sourceMetadata.Author))
        {
            mergedMetadata.Author = sourceMetadata.Author;
        }
        if (sourceMetadata.CreationDate != null)
        {
            mergedMetadata.CreationDate = sourceMetadata.CreationDate.Value;
        }
        if (sourceMetadata.CreationTimeZone != null)
        {
            mergedMetadata.CreationTimeZone = sourceMetadata.CreationTimeZone.Value;
        }
        if (!string.IsNullOrEmpty(sourceMetadata.Creator))
        {
            mergedMetadata.Creator = sourceMetadata.Creator;
        }
        if (!string.IsNullOrEmpty(sourceMetadata.Keywords))
        {
            mergedMetadata.Keywords = sourceMetadata.Keywords;
        }
        if (sourceMetadata.ModDate != null)
        {
            mergedMetadata.ModDate = sourceMetadata.ModDate.Value;
        }
        if (sourceMetadata.ModTimeZone != null)
        {
            mergedMetadata.ModTimeZone = sourceMetadata.ModTimeZone.Value;
        }
        if (!string.IsNullOrEmpty(sourceMetadata.Producer))
        {
            mergedMetadata.Producer = sourceMetadata.Producer;
        }
        if (!string.IsNullOrEmpty(sourceMetadata.Subject))
        {
            mergedMetadata.Subject = sourceMetadata.Subject;
        }
        if (!string.IsNullOrEmpty(sourceMetadata.Title))
        {
            mergedMetadata.Title = sourceMetadata.Title;
        }
        // The same handler instance is returned, with its document info changed in place.
        return resultExtensions;
    }
}

/// <summary>
/// Certificate filter
/// </summary>
internal class CertificateFilter : IEqualityHelper, System.ICloneable
{
	private byte[] _keyIdentifier;
	private AttributeHolder _certificate;
	private TimestampHolder _effectiveDate;
	private IItemCollection2 _keyUsages;
	private IssuerName _subjectName;
	private bool[] _keyUsageFlags;
	private IItemCollection2 _certificatePolicies;
	private TimestampHolder _validOn;
	private BigNumber _signatureAlgorithm;
	private IssuerName _issuerName;
	private byte[] _thumbprint;
	private KeyParameterPair2 _publicKey;
	private ObjectIdentifier _keyParameters;
	/// <summary>
	/// -1 disables the path length check and -2 requires that the certificate has no path length
	/// constraint. Any other value is a minimum for the certificate's constraint.
	/// </summary>
	private int _pathLength = -1;

	/// <summary>
	/// Default constructor
	/// </summary>
	public CertificateFilter(){}

	/// <summary>
	/// Copy constructor
	/// </summary>
	/// <param name = "src">Source</param>
	public CertificateFilter(CertificateFilter src)
	{
		// The getters copy the byte arrays, bool arrays and item collections, so the clone owns
		// those. Every other field is shared with the source by reference.
		_keyIdentifier = src.GetKeyIdentifier();
		_pathLength = src.GetPathLength();
		_certificate = src.GetCertificate();
		_effectiveDate = src.GetEffectiveDate();
		_keyUsages = src.GetKeyUsages();
		_subjectName = src.GetSubjectName();
		_keyUsageFlags = src.GetKeyUsageFlags();
		_certificatePolicies = src.GetCertificatePolicies();
		_validOn = src.GetValidOn();
		_signatureAlgorithm = src.GetSignatureAlgorithm();
		_issuerName = src.GetIssuerName();
		_thumbprint = src.GetThumbprint();
		_publicKey = src.GetPublicKey();
		_keyParameters = src.GetKeyParameters();
	}

	#region Public Methods

	/// <summary>
	/// The clone of current object
	/// </summary>
	public virtual object Clone()
	{
		CertificateFilter filter = new CertificateFilter(this);
		return filter;
	}

	/// <summary>
	/// Get key identifier
	/// </summary>
	public byte[] GetKeyIdentifier()
	{
		// Both the getter and the setter copy the array, so a caller can never change the filter's
		// stored bytes.
		return ArrayUtilities.CloneBytes(_keyIdentifier);
	}

	/// <summary>
	/// Set key identifier
	/// </summary>
	/// <param name="value">Value</param>
	public void SetKeyIdentifier(byte[] value)
	{
		_keyIdentifier = ArrayUtilities.CloneBytes(value);
	}

	/// <summary>
	/// Get path length
	/// </summary>
	public int GetPathLength()
	{
		return _pathLength;
	}

	/// <summary>
	/// Set path length
	/// </summary>
	/// <param name="value">Value</param>
	public void SetPathLength(int value)
	{
		// -2 and -1 are special values (see the field comment), so only values below -2 are
		// rejected.
		if(value < -2) throw new ArgumentException("value can't be less than -2", "value");
		_pathLength = value;
	}

	/// <summary>
	/// Get certificate
	/// </summary>
	public AttributeHolder GetCertificate()
	{
		return _certificate;
	}

	/// <summary>
	/// Set certificate
	/// </summary>
	/// <param name="value">Value</param>
	public void SetCertificate(AttributeHolder value)
	{
		_certificate = value;
	}

	/// <summary>
	/// Get effective date
	/// </summary>
	public TimestampHolder GetEffectiveDate()
	{
		return _effectiveDate;
	}

	/// <summary>
	/// Set effective date
	/// </summary>
	/// <param name="value">Value</param>
	public void SetEffectiveDate(TimestampHolder value)
	{
		_effectiveDate = value;
	}

	/// <summary>
	/// Get key usages
	/// </summary>
	public IItemCollection2 GetKeyUsages()
	{
		return CopySet(_keyUsages);
	}

	/// <summary>
	/// Set key usages
	/// </summary>
	/// <param name="value">Value</param>
	public void SetKeyUsages(IItemCollection2 value)
	{
		_keyUsages = CopySet(value);
	}

	/// <summary>
	/// Get subject name
	/// </summary>
	public IssuerName GetSubjectName()
	{
		return _subjectName;
	}

	/// <summary>
	/// Set subject name
	/// </summary>
	/// <param name="value">Value</param>
	public void SetSubjectName(IssuerName value)
	{
		_subjectName = value;
	}

	/// <summary>
	/// Get subject name as text
	/// </summary>
	public string GetSubjectNameText()
	{
		if(_subjectName == null) return null;
		return _subjectName.ToString();
	}

	/// <summary>
	/// Get key usage flags
	/// </summary>
	public bool[] GetKeyUsageFlags()
	{
		return CloneBools(_keyUsageFlags);
	}

	/// <summary>
	/// Set key usage flags
	/// </summary>
	/// <param name="value">Value</param>
	public void SetKeyUsageFlags(bool[] value)
	{
		_keyUsageFlags = CloneBools(value);
	}

	/// <summary>
	/// Get certificate policies
	/// </summary>
	public IItemCollection2 GetCertificatePolicies()
	{
		return CopySet(_certificatePolicies);
	}

	/// <summary>
	/// Set certificate policies
	/// </summary>
	/// <param name="value">Value</param>
	public void SetCertificatePolicies(IItemCollection2 value)
	{
		_certificatePolicies = CopySet(value);
	}

	/// <summary>
	/// Get date the certificate must be valid on
	/// </summary>
	public TimestampHolder GetValidOn()
	{
		return _validOn;
	}

	/// <summary>
	/// Set date the certificate must be valid on
	/// </summary>
	/// <param name="value">Value</param>
	public void SetValidOn(TimestampHolder value)
	{
		_validOn = value;
	}

	/// <summary>
	/// Get signature algorithm
	/// </summary>
	public BigNumber GetSignatureAlgorithm()
	{
		return _signatureAlgorithm;
	}

	/// <summary>
	/// Set signature algorithm
	/// </summary>
	/// <param name="value">Value</param>
	public void SetSignatureAlgorithm(BigNumber value)
	{
		_signatureAlgorithm = value;
	}

	/// <summary>
	/// Get issuer name
	/// </summary>
	public IssuerName GetIssuerName()
	{
		return _issuerName;
	}

	/// <summary>
	/// Set issuer name
	/// </summary>
	/// <param name="value">Value</param>
	public void SetIssuerName(IssuerName value)
	{
		_issuerName = value;
	}

	/// <summary>
	/// Get issuer name as text
	/// </summary>
	public string GetIssuerNameText()
	{
		if(_issuerName == null) return null;
		return _issuerName.ToString();
	}

	/// <summary>
	/// Get thumbprint
	/// </summary>
	public byte[] GetThumbprint()
	{
		return ArrayUtilities.CloneBytes(_thumbprint);
	}

	/// <summary>
	/// Set thumbprint
	/// </summary>
	/// <param name="value">Value</param>
	public void SetThumbprint(byte[] value)
	{
		_thumbprint = ArrayUtilities.CloneBytes(value);
	}

	/// <summary>
	/// Get public key
	/// </summary>
	public KeyParameterPair2 GetPublicKey()
	{
		return _publicKey;
	}

	/// <summary>
	/// Set public key
	/// </summary>
	/// <param name="value">Value</param>
	public void SetPublicKey(KeyParameterPair2 value)
	{
		_publicKey = value;
	}

	/// <summary>
	/// Get key parameters
	/// </summary>
	public ObjectIdentifier GetKeyParameters()
	{
		return _keyParameters;
	}

	/// <summary>
	/// Set key parameters
	/// </summary>
	/// <param name="value">Value</param>
	public void SetKeyParameters(ObjectIdentifier value)
	{
		_keyParameters = value;
	}

	/// <summary>
	/// Checks whether the specified certificate matches this filter
	/// </summary>
	/// <param name="o">Object</param>
	public virtual bool Equals2(object o)
	{
		// Each criterion applies only when it is set (non-null, or a path length other than -1).
		// The certificate matches only if every set criterion passes, and a null or
		// non-AttributeHolder argument never matches.
		var cert = o as AttributeHolder;
		if(cert == null)
		{
			return false;
		}

		// The whole encoded extension value must equal the stored bytes exactly. If the extension
		// is missing while a value is set, the match fails.
		if(!MatchExtension(_keyIdentifier, cert, Asn1Extension.AuthorityKeyIdentifier))
		{
			return false;
		}

		if(_pathLength != -1)
		{
			int certPathLength = cert.GetPathLengthConstraint();
			// Under -2, a certificate passes only if GetPathLengthConstraint returns -1. Otherwise
			// a constraint of 3 passes a filter of 2, and a constraint of 1 fails it.
			if(_pathLength == -2)
			{
				if(certPathLength != -1) return false;
			}
			else if(certPathLength < _pathLength) return false;
		}

		if(_certificate != null && !_certificate.Equals(cert)) return false;
		if(_effectiveDate != null && !cert.IsValidAt(_effectiveDate.GetTimestamp())) return false;

		if(_keyUsages != null)
		{
			IList usages = cert.GetExtendedKeyUsages();
			// A certificate without an extended key usage list passes this check. When the list
			// exists, every requested usage id must appear in it.
			if(usages != null)
			{
				foreach(ObjectIdentifier usage in _keyUsages)
				{
					if(!usages.Contains(usage.GetId())) return false;
				}
			}
		}

		if(_subjectName != null && !_subjectName.Equivalent(cert.GetIssuer(), true)) return false;

		if(_keyUsageFlags != null)
		{
			bool[] flags = cert.GetKeyUsage();
			// A certificate without key usage passes. The loop reads exactly 9 entries, so both
			// arrays must hold at least 9 flags.
			if(flags != null)
			{
				for(int i = 0; i < 9; i++)
				{
					if(_keyUsageFlags[i] && !flags[i]) return false;
				}
			}
		}

		if(_certificatePolicies != null)
		{
			DerOctets2 extension = cert.GetExtensionValue(Asn1Extension.CertificatePolicies);
			// A policy filter rejects a certificate that lacks the policies extension.
			if(extension == null) return false;
			EncodableSequence policies = EncodableSequence.FromObject(TagValueConverter.EncodeValue(extension));
			// An empty policy set can never match. Even when the certificate lists policies,
			// ContainsItem stays false for every one and the check below fails.
			if(_certificatePolicies.Count < 1 && policies.GetCount() < 1)
			{
				return false;
			}
			bool match = false;
			// One shared policy is enough. The first element of each policy entry is looked up in
			// the set.
			foreach(PairNode policy in policies)
			{
				if(_certificatePolicies.ContainsItem(policy.GetFirst()))
				{
					match = true;
					break;
				}
			}
			if(!match)
			{
				return false;
			}
		}

		if(_validOn != null)
		{
			DerOctets2 extension = cert.GetExtensionValue(Asn1Extension.PrivateKeyUsagePeriod);
			// The date must fall within the private key usage period, inclusive at both ends. A
			// certificate without that extension fails.
			if(extension == null) return false;
			TaggedPairSequence period = TaggedPairSequence.GetInstance(TagValueConverter.EncodeValue(extension));
			DateTime date = _validOn.GetTimestamp();
			DateTime notAfter = period.GetSecond().ToDateTime();
			DateTime notBefore = period.GetFirst().ToDateTime();
			if(date.CompareTo(notAfter) > 0 || date.CompareTo(notBefore) < 0)
			{
				return false;
			}
		}

		if(_signatureAlgorithm != null && !_signatureAlgorithm.Equals(cert.GetSerialNumber())) return false;

		if(_issuerName != null && !_issuerName.Equivalent(cert.GetSubject(), true)) return false;

		if(!MatchExtension(_thumbprint, cert, Asn1Extension.SubjectKeyIdentifier))
		{
			return false;
		}

		// The public key is parsed again for each of these two checks. The key parameters are
		// compared with the first element of the parsed pair.
		if(_publicKey != null && !_publicKey.Equals(GetPublicKeyInfo(cert))) return false;
		if(_keyParameters != null && !_keyParameters.Equals(GetPublicKeyInfo(cert).GetFirst())) return false;

		return true;
	}

	/// <summary>
	/// Check if names match
	/// </summary>
	internal static bool NamesMatch(IssuerName a, IssuerName b)
	{
		// A null first name matches only a null second name.
		if(a != null)
		{
			return a.Equivalent(b, true);
		}
		return b == null;
	}
	#endregion //Public Methods

	/// <summary>
	/// Copy a bool array
	/// </summary>
	private static bool[] CloneBools(bool[] a)
	{
		return a == null ? null : (bool[])a.Clone();
	}

	/// <summary>
	/// Copy an item collection
	/// </summary>
	private static IItemCollection2 CopySet(IItemCollection2 s)
	{
		// The copy is a new ObjectSet, so later changes to the source set do not reach the filter.
		return s == null ? null : new ObjectSet(s);
	}

	/// <summary>
	/// Get public key info of the certificate
	/// </summary>
	private static KeyParameterPair2 GetPublicKeyInfo(AttributeHolder cert)
	{
		return KeyParser.Parse(cert.GetPublicKey());
	}

	/// <summary>
	/// Check if value array is equal to the extension's encoded bytes
	/// </summary>
	/// <param name="a1">array to test</param>
	/// <param name="cert">certificate</param>
	/// <param name="oid">extension identifier</param>
	private static bool MatchExtension(byte[] a1, AttributeHolder cert, ObjectIdentifier oid)
	{
		if(a1 == null) return true;

		DerOctets2 extension = cert.GetExtensionValue(oid);
		if(extension == null) return false;

		return ArrayUtilities.ByteArraysEqual(a1, extension.GetEncoded());
	}
}

/// <summary>
/// Bi-directional override element
/// </summary>
internal sealed class BdoElement : ElementNode4
{
	/// <summary>
	/// Tag name
	/// </summary>
	public const string TagName = "bdo";

	/// <summary>
	/// Only the two explicit directions can be stored, so 'Auto' cannot be represented.
	/// </summary>
	private bool _isRtl;

	#region Constructors & Destructor

	/// <summary>
	/// Initializes a new instance of the <see cref="BdoElement"/> class
	/// </summary>
	internal BdoElement(bool isRtl)
	{
		_isRtl = isRtl;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Text direction
	/// </summary>
	internal TextDirection2 GetDirection()
	{
		if(_isRtl)
		{
			return TextDirection2.RightToLeft;
		}
		return TextDirection2.LeftToRight;
	}

	internal void SetDirection(TextDirection2 value)
	{
		if(value == TextDirection2.LeftToRight)
		{
			_isRtl = false;
			return;
		}
		if(value == TextDirection2.RightToLeft)
		{
			_isRtl = true;
			return;
		}
		// 'Auto' or any other value throws and leaves the current direction unchanged.
		throw new ArgumentOutOfRangeException(nameof(value),
			value.GetName(),
			"'Auto' value must not be specified");
	}

	#endregion

	#region Other

	/// <summary>
	/// Gets the name of the element.
	/// </summary>
	/// <returns>Returns name of the element.</returns>
	public override string GetName2()
	{
		return TagName;
	}

	/// <summary>
	/// Gets allowed content categories.
	/// </summary>
	/// <returns>Returns allowed content categories.</returns>
	public override ContentCategories CreateWriter()
	{
		return ContentCategories.Flow | ContentCategories.Phrasing;
	}

	/// <summary>
	/// Gets the content model category of the element.
	/// </summary>
	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Phrasing;
	}

	protected internal override void AddChild(IStringAttributes attributes)
	{
		// The stored direction is written into the attributes every time, so it replaces any
		// earlier direction value.
		Attributes.Set(GetDirection());
	}

	public override DocumentNode CloneNode()
	{
		var result =
			new BdoElement(_isRtl);

		// Only the 'dir' attribute is carried over to the clone. Other attributes on this element
		// are not copied.
		NamedItemCollection2.CopyAttributes(GetContext(), result.GetContext(), new[] { "dir" });

		return result;
	}

	#endregion

	#region Node validation

	/// <summary>
	/// The checks run in this order: null input, missing 'dir', blank 'dir', unparseable 'dir',
	/// then 'Auto'. Each failure throws before any element is created.
	/// </summary>
	internal static BdoElement FromElement(
		NamedItemCollection2 input)
	{
		if(input == null)
		{
			throw new ArgumentNullException(nameof(input));
		}

		var dir = input.GetValue("dir");

		if(dir == null)
		{
			throw new ArgumentException(
				string.Format(
					"Cannot find a mandatory '{0}' attribute amongst {1} attribute(s) " +
					"for creating the BDO element",
					"dir", input.Count), nameof(input));
		}

		if(TextDirectionAlt.IsBlank(dir))
		{
			throw new ArgumentException(
				"Value of the mandatory 'dir' attribute cannot be empty string or contain only whitespaces " +
				"for creating the BDO element", nameof(input));
		}

		TextDirection2? direction = TextDirection2.Parse(dir);
		if(!direction.HasValue)
		{
			throw new ArgumentException(
				string.Format(
					"Value of the mandatory 'dir' attribute '{0}' is not valid while creating the BDO element",
					dir), nameof(input));
		}

		BdoElement ret;
		if(direction.Value == TextDirection2.LeftToRight)
		{
			ret = new BdoElement(false);
		}
		else if(direction.Value == TextDirection2.RightToLeft)
		{
			ret = new BdoElement(true);
		}
		else
		{
			throw new ArgumentException("'Auto' value must not be specified for creating the BDO element", nameof(input));
		}

		var attributes = new[]
		{
			"dir",
		};

		// Only 'dir' is copied from the input, and its text is kept as given in the source
		// attributes.
		NamedItemCollection2.CopyAttributes(input, ret.GetContext(), attributes);

		return ret;
	}

	#endregion
}

/// <summary>
/// Fill content equality comparer
/// </summary>
internal sealed class ObjectEqualityComparer : IEqualityComparer<FillContent>
{
	internal static bool AreEqual(FillContent a, FillContent b)
	{
		// This also covers two null arguments, which count as equal.
		if(ReferenceEquals(a, b))
		{
			return true;
		}

		if(a == null)
		{
			return false;
		}
		if(b == null)
		{
			return false;
		}

		Type t1 = a.GetType();
		Type t2 = b.GetType();
		// The runtime types must match exactly, so a subclass never equals its base type. This
		// also makes the casts of b below safe.
		if(t1 != t2)
		{
			return false;
		}

		var linear = a as LinearGradient2;
		if(linear != null)
		{
			return linear.Equals((LinearGradient2)b);
		}
		var radial = a as RadialGradient;
		if(radial != null)
		{
			return radial.Equals((RadialGradient)b);
		}

		var resourceA = a as RasterImageResourceBase2;
		if(resourceA != null)
		{
			var resourceB = (RasterImageResourceBase2)b;

			// A disposed resource is never equal to anything, not even to another disposed
			// resource. Only the same instance, caught by the reference check above, still
			// compares equal.
			if(resourceA.IsDisposed != resourceB.IsDisposed || resourceA.IsDisposed || resourceB.IsDisposed)
			{
				return false;
			}
			// Length, options and size are cheap to compare, so they are checked before the
			// streams are read.
			if(resourceA.DataLength() != resourceB.DataLength())
			{
				return false;
			}
			if(resourceA.Options() != resourceB.Options())
			{
				return false;
			}
			if(resourceA.Size() != resourceB.Size())
			{
				return false;
			}
			return StreamGuard.StreamsEqual(
				resourceA.GetStream(),
				resourceB.GetStream(), true);
		}

		var imageA = a as DisposableImage;
		if(imageA != null)
		{
			var imageB = (DisposableImage)b;

			// Images follow the same disposal rule as raster resources.
			if(imageA.IsDisposed != imageB.IsDisposed || imageA.IsDisposed || imageB.IsDisposed)
			{
				return false;
			}
			if(imageA.Page() != imageB.Page())
			{
				return false;
			}
			if(imageA.Options() != imageB.Options())
			{
				return false;
			}
			if(imageA.Size() != imageB.Size())
			{
				return false;
			}
			// Images are compared by page, options and size only. Their pixel data is not read.
			return true;
		}

		// Any other fill content type is unequal unless both arguments are the same instance.
		return false;
	}

	public bool Equals(FillContent a, FillContent b)
	{
		return AreEqual(a, b);
	}

	public int GetHashCode(FillContent a)
	{
		// A null argument throws here instead of producing a hash.
		return a.GetHashCode();
	}
}
