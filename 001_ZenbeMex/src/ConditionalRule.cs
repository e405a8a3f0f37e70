/*
 * Decides whether a document signature passes a set of optional conditions, which Accepts checks
 * in a fixed order, returning false at the first one that fails. Each condition is inert until
 * set: a time window on the signing and timestamp dates, a list of certificate filters, inclusive
 * version bounds, rules on whether a signing-time entry must be present or absent and how large it
 * may be, and a check on a public-key hash entry. The copy constructor, which Clone uses, reads
 * every setting through the getters, so the copy gets its own filter list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Filter of document signatures. A signature is accepted if and only if
/// all the specified conditions match.
/// </summary>
internal sealed class ConditionalRule : IFilter<DocumentSignature>, ICloneable, IStyleFactory
{
    /// <summary>
    /// With nothing set, Accepts passes every non-null signature.
    /// </summary>
    public ConditionalRule()
    {
    }

    /// <summary>
    /// Each setting goes through its getter, so the filter list and the public-key hash get the
    /// same handling as the public accessors.
    /// </summary>
    public ConditionalRule(ConditionalRule source)
    {
        kind = source.Create();
        validOn = source.ValidOn();
        filters = source.Filters();
        minVersion = source.MinVersion();
        maxVersion = source.MaxVersion();
        requireSigned = source.RequireSigned();
        rejectSigned = source.RejectSigned();
        maxTimestamp = source.MaxTimestamp();
        hashSource = source.HashSource();
        checkHash = source.CheckHash();
        publicKeyHash = source.PublicKeyHash();
    }

    /// <summary>
    /// Creates another instance of the <see cref="ConditionalRule"/> object.
    /// </summary>
    public object Clone()
    {
        return new ConditionalRule(this);
    }

    [SpecialName]
    public DigitalSignature2 Create()
    {
        return kind;
    }

    public void SetKind(DigitalSignature2 value)
    {
        kind = value;
    }

    public DateTime? ValidOn()
    {
        return validOn;
    }

    public void SetValidOn(DateTime? value)
    {
        validOn = value;
    }

    /// <summary>
    /// Returns a new list on each call, or null when no filters were set, so changing the result
    /// does not change the rule.
    /// </summary>
    public IList<ExpressionNode> Filters()
    {
        return filters == null ? null : new List<ExpressionNode>(filters);
    }

    /// <summary>
    /// A null value throws from the List constructor. An empty list makes Accepts reject every
    /// signature, since no filter can match.
    /// </summary>
    public void SetFilters(IList<ExpressionNode> value)
    {
        filters = new List<ExpressionNode>(value);
    }

    public BigNumber2 MinVersion()
    {
        return minVersion;
    }

    public void SetMinVersion(BigNumber2 value)
    {
        minVersion = value;
    }

    public BigNumber2 MaxVersion()
    {
        return maxVersion;
    }

    public void SetMaxVersion(BigNumber2 value)
    {
        maxVersion = value;
    }

    public Certificate2 HashSource()
    {
        return hashSource;
    }

    public void SetHashSource(Certificate2 value)
    {
        hashSource = value;
    }

    public bool RejectSigned()
    {
        return rejectSigned;
    }

    public void SetRejectSigned(bool value)
    {
        rejectSigned = value;
    }

    public bool RequireSigned()
    {
        return requireSigned;
    }

    public void SetRequireSigned(bool value)
    {
        requireSigned = value;
    }

    public byte[] PublicKeyHash()
    {
        return ByteUtil.bxfv(publicKeyHash);
    }

    public void SetPublicKeyHash(byte[] value)
    {
        publicKeyHash = ByteUtil.bxfv(value);
    }

    public bool CheckHash()
    {
        return checkHash;
    }

    public void SetCheckHash(bool value)
    {
        checkHash = value;
    }

    public BigNumber2 MaxTimestamp()
    {
        return maxTimestamp;
    }

    public void SetMaxTimestamp(BigNumber2 value)
    {
        maxTimestamp = value;
    }

    /// <summary>
    /// Returns false for a null signature and at the first failed condition, and true only when
    /// every configured condition holds.
    /// </summary>
    public bool Accepts(DocumentSignature signature)
    {
        if (signature == null)
            return false;

        if (validOn.HasValue)
        {
            DateTime moment = validOn.Value;
            DateTime signedAt = signature.GetSignedAt();
            DateTime? timestamp = signature.GetTimestamp();

            // The moment must fall in [signedAt, timestamp). With signing at 10:00 and a timestamp
            // of 12:00, 11:00 passes while 12:00 or 09:00 fails. A missing timestamp also fails.
            if (moment.CompareTo(signedAt) < 0 || !timestamp.HasValue || moment.CompareTo(timestamp.Value) >= 0)
                return false;
        }

        // At least one filter must match the root certificate through apbw, and the loop stops at
        // the first match.
        if (this.filters != null)
        {
            ExpressionNode root = signature.GetRootCertificate();
            var match = false;

            foreach (ExpressionNode filter in this.filters)
            {
                if (filter.apbw(root, true))
                {
                    match = true;
                    break;
                }
            }

            if (!match)
                return false;
        }

        // Setting either bound makes the version entry required. Both bounds are inclusive, so
        // with 2 and 5, version 5 passes and 6 fails.
        if (minVersion != null || maxVersion != null)
        {
            Asn1Factory value = signature.FindEntry(Annotation2.dtvx);
            if (value == null)
                return false;

            // The entry is converted through CertificateEncoder.cozp and IntegerValue before the
            // comparison. This conversion sits outside any try block, unlike the time entry below.
            BigNumber2 version = IntegerValue.dbxi(CertificateEncoder.cozp(value)).dbxj();
            if (minVersion != null && version.CompareTo(minVersion) < 0)
                return false;
            if (maxVersion != null && version.CompareTo(maxVersion) > 0)
                return false;
        }

        IntegerValue time = null;
        // Any exception while finding or converting the time entry rejects the signature instead
        // of propagating.
        try
        {
            Asn1Factory value = signature.FindEntry(Annotation2.dtwb);
            if (value != null)
                time = IntegerValue.dbxi(CertificateEncoder.cozp(value));
        }
        catch (Exception)
        {
            return false;
        }
        // A missing entry fails only when RequireSigned is set. A present entry fails when
        // RejectSigned is set or when it exceeds maxTimestamp, and a value equal to maxTimestamp
        // passes.
        if (time == null)
        {
            if (RequireSigned())
                return false;
        }
        else
        {
            if (RejectSigned())
                return false;

            if (maxTimestamp != null && time.dbxj().CompareTo(maxTimestamp) > 0)
                return false;
        }

        // With checkHash set and no hash stored, the signature must lack the hash entry. With a
        // hash stored, the entry must exist and ByteUtil.bxfu must accept its bytes against the
        // stored ones.
        if (checkHash)
        {
            Asn1Factory bytes = signature.FindEntry(Annotation2.dtwc);
            if (publicKeyHash == null)
            {
                if (bytes != null)
                    return false;
            }
            else if (bytes == null || !ByteUtil.bxfu(bytes.egcf(), publicKeyHash))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Backing store for the <see cref="Create"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DigitalSignature2 kind;

    /// <summary>
    /// Backing store for the <see cref="ValidOn"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime? validOn;

    /// <summary>
    /// Backing store for the <see cref="Filters"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IList<ExpressionNode> filters;

    /// <summary>
    /// Backing store for the <see cref="MinVersion"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BigNumber2 minVersion;

    /// <summary>
    /// Backing store for the <see cref="MaxVersion"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BigNumber2 maxVersion;

    /// <summary>
    /// Backing store for the <see cref="HashSource"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Certificate2 hashSource;

    /// <summary>
    /// Backing store for the <see cref="RejectSigned"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool rejectSigned;

    /// <summary>
    /// Backing store for the <see cref="RequireSigned"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool requireSigned;

    /// <summary>
    /// Backing store for the <see cref="PublicKeyHash"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte[] publicKeyHash;

    /// <summary>
    /// Backing store for the <see cref="CheckHash"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool checkHash;

    /// <summary>
    /// Backing store for the <see cref="MaxTimestamp"/> property.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BigNumber2 maxTimestamp;
}
