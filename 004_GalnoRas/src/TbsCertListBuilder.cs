/*
 * Collects the fields of the to-be-signed part of a revocation list through setters and add calls,
 * then Build assembles them in the fixed order shown in the remarks. Revoked entries are encoded
 * into sequences as they are added and kept in a list. The reason and invalidity-date overloads
 * chain down to AddRevokedCertificateWithExtensions, which builds each entry. Build needs
 * signature, issuer and this-update time; optional fields left null are omitted.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// V2 TbsCertList generator.
/// This is able to encode V2 extensions if you want to (V1 too, if you really want).
/// </summary>
/// <remarks>
/// <pre>
/// TbsCertList ::= Sequence {
///      version                 Version OPTIONAL,
///                                   -- if present, must be v2
///      signature               AlgorithmIdentifier,
///      issuer                  Name,
///      thisUpdate              Time,
///      nextUpdate              Time OPTIONAL,
///      revokedCertificates     Sequence OF Sequence  {
///           userCertificate         CertificateSerialNumber,
///           revocationDate          Time,
///           crlEntryExtensions      Extensions OPTIONAL
///                                         -- if present, must be v2
///                                }  OPTIONAL,
///      crlExtensions           [0]  EXPLICIT Extensions OPTIONAL
///                                         -- if present, must be v2
///                                }
/// </pre>
/// </remarks>
internal sealed class TbsCertListBuilder
{
    /// <summary>
    /// Always written first; the value 1 encodes version v2, since the version number counts from
    /// zero.
    /// </summary>
    private OctetStringWrapper version = new OctetStringWrapper(1);
    private CssValueTerm signature;
    private IssuerName issuer;
    private Asn1Time thisUpdate, nextUpdate;
    private Asn1Extension extensions;

    /// <summary>
    /// Null until the first entry is added; while null, Build leaves out the revoked-certificates
    /// field instead of writing an empty sequence.
    /// </summary>
    private IList crlentries;

    public TbsCertListBuilder()
    {
    }

    public void SetSignature(CssValueTerm signature)
    {
        this.signature = signature;
    }

    public void SetIssuer(IssuerName issuer)
    {
        this.issuer = issuer;
    }

    public void SetThisUpdate(DateTimeValue thisUpdate)
    {
        this.thisUpdate = new Asn1Time(thisUpdate);
    }

    public void SetNextUpdate(DateTimeValue nextUpdate)
    {
        // Passing null clears a previously set next-update time, so Build omits it.
        this.nextUpdate = nextUpdate != null ? new Asn1Time(nextUpdate) : null;
    }

    public void SetThisUpdateTime(Asn1Time thisUpdate)
    {
        this.thisUpdate = thisUpdate;
    }

    public void SetNextUpdateTime(Asn1Time nextUpdate)
    {
        this.nextUpdate = nextUpdate;
    }

    public void AddRevokedCertificate(EncodableSequence crlEntry)
    {
        if (crlentries == null)
        {
            crlentries = EnvironmentHelpers.NewList();
        }

        crlentries.Add(crlEntry);
    }

    public void AddRevokedCertificateWithDate(OctetStringWrapper userCertificate, DateTimeValue revocationDate, int reason)
    {
        this.AddRevokedCertificateWithTime(userCertificate, new Asn1Time(revocationDate), reason);
    }

    public void AddRevokedCertificateWithTime(OctetStringWrapper userCertificate, Asn1Time revocationDate, int reason)
    {
        this.AddRevokedCertificateWithReason(userCertificate, revocationDate, reason, null);
    }

    public void AddRevokedCertificateWithReason(OctetStringWrapper userCertificate, Asn1Time revocationDate, int reason,
        Asn1GeneralizedTime invalidityDate)
    {
        // Parallel lists: v holds extension identifiers and v1 the matching values, so index i of
        // one pairs with index i of the other, with reason before invalidity date.
        IList v = EnvironmentHelpers.NewList();
        IList v1 = EnvironmentHelpers.NewList();

        // A reason of 0 adds no reason-code extension; any other value is encoded as one.
        if (reason != 0)
        {
            ReasonEncoder crlReason = new ReasonEncoder(reason);

            try
            {
                v.Add(Asn1Extension.ReasonCode);
                v1.Add(new ScopeKey(false, new BinaryPartWriter(crlReason.GetBytes())));
            }
            catch (IOException e)
            {
                // Encoding failures surface as ArgumentException carrying the IO error's text.
                throw new ArgumentException("error encoding reason: " + e);
            }
        }

        if (invalidityDate != null)
        {
            try
            {
                v.Add(Asn1Extension.InvalidityDate);
                v1.Add(new ScopeKey(false, new BinaryPartWriter(invalidityDate.GetBytes())));
            }
            catch (IOException e)
            {
                throw new ArgumentException("error encoding invalidityDate: " + e);
            }
        }

        // With reason 0 and a null invalidity date, the entry gets no extensions field at all.
        if (v.Count != 0)
        {
            this.AddRevokedCertificateWithExtensions(userCertificate, revocationDate, new Asn1Extension(v, v1));
        }
        else
        {
            this.AddRevokedCertificateWithExtensions(userCertificate, revocationDate, null);
        }
    }

    /// <summary>
    /// Add a CRL entry with extensions.
    /// </summary>
    public void AddRevokedCertificateWithExtensions(OctetStringWrapper userCertificate, Asn1Time revocationDate, Asn1Extension extensions)
    {
        // Entry order is serial number, revocation date, then optional extensions, matching the
        // entry layout in the remarks.
        ItemList v = new ItemList(new AsnEncodable[] { userCertificate, revocationDate });
        if (extensions != null)
        {
            v.AddRange(new AsnEncodable[] { extensions });
        }

        this.AddRevokedCertificate(new DerSequence(v));
    }

    public void SetExtensions(Asn1Extension extensions)
    {
        this.extensions = extensions;
    }

    public SequenceObject Build()
    {
        // These are the only mandatory fields checked; version is preset, so it needs no check.
        if (signature == null || issuer == null || thisUpdate == null)
        {
            throw new InvalidOperationException("Not all mandatory fields set in V2 TbsCertList generator.");
        }

        ItemList v = new ItemList(new AsnEncodable[] { version, signature, issuer, thisUpdate });
        if (nextUpdate != null)
        {
            v.AddRange(new AsnEncodable[] { nextUpdate });
        }

        // Add CRLEntries if they exist
        if (crlentries != null)
        {
            // Entries are copied in insertion order; the cast holds because AddRevokedCertificate,
            // the only method that adds to the list, accepts only EncodableSequence.
            var seq = new EncodableSequence[crlentries.Count];
            for (int x = 0; x < crlentries.Count; x++)
            {
                seq[x] = (EncodableSequence)crlentries[x];
            }
            v.AddRange(new AsnEncodable[] { new DerSequence(seq) });
        }

        if (extensions != null)
        {
            // List-level extensions are wrapped with tag number 0 and placed last, as the
            // crlExtensions field in the remarks.
            v.AddRange(new AsnEncodable[] { new ByteValueEntry(0, extensions) });
        }

        return new SequenceObject(new DerSequence(v));
    }
}
