/*
 * Holds optional criteria for matching a certificate-like object and tests candidates against them
 * in Equals2. Callers set criteria through the Set and Add methods; a null criterion or an empty
 * name collection is not checked, so a fresh filter accepts every IDateFieldSet candidate. Equals2
 * applies the single-value checks in order and returns false at the first mismatch. If either name
 * collection has items, it then compares them with the target names and groups read from the
 * candidate's target information extension. Clone returns a new filter built by the private copy
 * constructor.
 */
using System;
using System.Collections;

/// <summary>
/// Selection criteria for certificates.
/// </summary>
internal sealed class CertificateFilter3 : IEqualityHelper, ICloneable
{
    private IDateFieldSet subject;
    private TimestampHolder policy;
    private CertificateHolder2 purpose;
    private CertificateFilter2 thumbprint;
    private BigNumber serialNumber;
    /// <summary>
    /// Names compared with each target's name in the target information extension; an empty set
    /// turns this check off.
    /// </summary>
    private IItemCollection2 signerCertificates = new ObjectSet();
    /// <summary>
    /// Names compared with each target's group rather than its name; an empty set turns this check
    /// off.
    /// </summary>
    private IItemCollection2 referenceCertificates = new ObjectSet();

    public CertificateFilter3()
    {
    }

    /// <summary>
    /// Copy
    /// </summary>
    /// <param name="options">Filter to copy.</param>
    private CertificateFilter3(CertificateFilter3 options)
    {
        // The five single-value criteria are assigned by reference, so the copy and the source
        // share those objects; only the two name collections are passed to new ObjectSet
        // instances.
        subject = options.subject;
        policy = options.policy;
        purpose = options.purpose;
        thumbprint = options.thumbprint;
        serialNumber = options.serialNumber;
        referenceCertificates = new ObjectSet((IEnumerable)options.referenceCertificates);
        signerCertificates = new ObjectSet((IEnumerable)options.signerCertificates);
    }

    /// <summary>
    /// Checks whether the object matches the criteria.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <returns>True if the object matches, false otherwise.</returns>
    public bool Equals2(object obj)
    {
        if (obj == null)
        {
            // A null candidate throws instead of returning false, while a non-null object of
            // another type is simply a non-match.
            throw new ArgumentNullException("obj");
        }

        IDateFieldSet candidate = obj as IDateFieldSet;
        if (candidate == null)
        {
            return false;
        }

        // The subject criterion is compared with the whole candidate through subject.Equals, not
        // with one of the candidate's fields.
        if (subject != null && !subject.Equals(candidate))
        {
            return false;
        }

        if (serialNumber != null && !candidate.GetSerialNumber().Equals(serialNumber))
        {
            return false;
        }

        if (purpose != null && !candidate.GetHolder().Equals(purpose))
        {
            return false;
        }

        if (thumbprint != null && !candidate.GetIssuer().Equals(thumbprint))
        {
            return false;
        }

        // The policy criterion only supplies a timestamp; the candidate matches when IsValidAt
        // returns true for that moment.
        if (policy != null && !candidate.IsValidAt(policy.GetTimestamp()))
        {
            return false;
        }

        if (signerCertificates.Count > 0 || referenceCertificates.Count > 0)
        {
            NodeListWrapper[] targetLists;

            // The candidate must also implement IRecordSource or this cast throws
            // InvalidCastException. When the extension is absent, both name checks are skipped and
            // the method goes on to return true.
            DerOctets2 extension = ((IRecordSource)candidate).FindByCue(Asn1Extension.TargetInformation);

            if (extension != null)
            {
                SelectorListWrapper targetInfo;
                try
                {
                    // Any exception while decoding the extension makes the candidate a non-match
                    // instead of propagating.
                    targetInfo = SelectorListWrapper.FromObject(TagValueConverter.EncodeValue(extension));
                }
                catch (Exception)
                {
                    return false;
                }

                targetLists = targetInfo.GetTargetLists();

                if (signerCertificates.Count > 0)
                {
                    bool found = false;
                    // One hit is enough: break leaves the foreach and the !found condition ends
                    // the outer loop, so with target lists [A, B] and [C], a match on B stops
                    // before C is visited.
                    for (int i = 0; i < targetLists.Length && !found; i++)
                    {
                        foreach (TaggedChoice2 target in targetLists[i].GetTargets())
                        {
                            GeneralName name = target.GetTargetName();
                            if (name != null && signerCertificates.ContainsItem(name))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found) return false;
                }

                if (referenceCertificates.Count > 0)
                {
                    bool found = false;
                    for (int i = 0; i < targetLists.Length && !found; i++)
                    {
                        foreach (TaggedChoice2 target in targetLists[i].GetTargets())
                        {
                            // Targets without a group are skipped, and a group counts only if it
                            // is in referenceCertificates.
                            GeneralName group = target.GetTargetGroup();
                            if (group != null && referenceCertificates.ContainsItem(group))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found) return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Clone.
    /// </summary>
    /// <returns>Copy of this filter.</returns>
    public object Clone()
    {
        return new CertificateFilter3(this);
    }

    public IDateFieldSet GetSubject()
    {
        return subject;
    }

    public void SetSubject(IDateFieldSet value)
    {
        subject = value;
    }

    public TimestampHolder GetPolicy()
    {
        return policy;
    }

    public void SetPolicy(TimestampHolder value)
    {
        policy = value;
    }

    /// <summary>
    /// Reads the same field as GetPolicy, and AssignPolicy writes the same field as SetPolicy.
    /// </summary>
    public TimestampHolder ReadPolicy()
    {
        return policy;
    }

    public void AssignPolicy(TimestampHolder value)
    {
        policy = value;
    }

    public CertificateHolder2 GetPurpose()
    {
        return purpose;
    }

    public void SetPurpose(CertificateHolder2 value)
    {
        purpose = value;
    }

    public CertificateFilter2 GetThumbprint()
    {
        return thumbprint;
    }

    public void SetThumbprint(CertificateFilter2 value)
    {
        thumbprint = value;
    }

    public BigNumber GetSerialNumber()
    {
        return serialNumber;
    }

    public void SetSerialNumber(BigNumber value)
    {
        serialNumber = value;
    }

    public void AddSignerCertificate(GeneralName name)
    {
        signerCertificates.AddItem(name);
    }

    public void AddSignerCertificateData(byte[] data)
    {
        // The bytes are parsed by PdfObject.ReadFromBytes and converted by
        // GeneralName.GetInstance; nothing here catches a failure from those calls.
        AddSignerCertificate(GeneralName.GetInstance(PdfObject.ReadFromBytes(data)));
    }

    public void SetSignerCertificates(IEnumerable names)
    {
        // Replaces the whole collection rather than adding to it; passing null gives an empty set,
        // which turns the signer check off.
        signerCertificates = ToItemCollection(names);
    }

    public IEnumerable GetSignerCertificates()
    {
        return new EnumerableWrapper(signerCertificates);
    }

    public void AddReferenceCertificate(GeneralName name)
    {
        referenceCertificates.AddItem(name);
    }

    public void AddReferenceCertificateData(byte[] data)
    {
        AddReferenceCertificate(GeneralName.GetInstance(PdfObject.ReadFromBytes(data)));
    }

    public void SetReferenceCertificates(IEnumerable names)
    {
        referenceCertificates = ToItemCollection(names);
    }

    public IEnumerable GetReferenceCertificates()
    {
        return new EnumerableWrapper(referenceCertificates);
    }

    /// <summary>
    /// Converts names given as <see cref="GeneralName"/> or encoded bytes.
    /// </summary>
    /// <param name="names">Names.</param>
    /// <returns>Name collection</returns>
    private IItemCollection2 ToItemCollection(IEnumerable names)
    {
        // GeneralName elements are added as they are; any other element is cast to byte[] and
        // decoded, so an element of another type throws InvalidCastException.
        IItemCollection2 result = new ObjectSet();
        if (names != null)
        {
            foreach (object name in names)
            {
                if (name is GeneralName)
                {
                    result.AddItem(name);
                    continue;
                }

                result.AddItem(GeneralName.GetInstance(PdfObject.ReadFromBytes((byte[])name)));
            }
        }

        return result;
    }
}
