using System;
using System.Collections.Generic;

/// <summary>
/// Specifies criteria that a certificate must meet to be accepted.
/// </summary>
internal sealed class CertificateMatcher : IFilter<Certificate2>, ICloneable
{
    public CertificateMatcher()
    {
    }

    private CertificateMatcher(CertificateMatcher filter)
    {
        this.issuer = filter.issuer;
        this.validAt = filter.validAt;
        this.keyIdentifier = filter.keyIdentifier;
        this.signatureAlgorithm = filter.signatureAlgorithm;
        this.subjectKey = filter.subjectKey;
        this.forbiddenPolicies = new HashSet<GeneralName>(filter.forbiddenPolicies);
        this.requiredPolicies = new HashSet<GeneralName>(filter.requiredPolicies);
    }

    public bool Accepts(Certificate2 certificate)
    {
        if (certificate == null)
            return false;
        if (this.issuer != null && !this.issuer.Equals(certificate))
            return false;
        if (subjectKey != null && !certificate.cvkv().Equals(subjectKey))
            return false;
        if (this.keyIdentifier != null && !certificate.cvkw().Equals(keyIdentifier))
            return false;
        if (this.signatureAlgorithm != null && !certificate.cvkx().Equals(signatureAlgorithm))
            return false;
        if (this.validAt != null && !certificate.cvkt(validAt.Value))
            return false;
        if (this.requiredPolicies.Count > 0 || this.forbiddenPolicies.Count > 0)
        {
            var ink = certificate.afmk(Annotation2.dtwu);
            if (ink != null)
            {
                PolicyParser parser;
                try
                {
                    parser = PolicyParser.bwwq(CertificateEncoder.cozp(ink));
                }
                catch (Exception)
                {
                    return false;
                }

                PolicyInfo[] ifoLists = parser.bwws();

                if (requiredPolicies.Count > 0)
                {
                    bool found = false;
                    for (int i = 0; i < ifoLists.Length && !found; i++)
                    {
                        foreach (PolicyMapping item in ifoLists[i].cqbt())
                        {
                            var user = item.cyzc();
                            if (user != null && requiredPolicies.Contains(user))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                        return false;
                }

                if (forbiddenPolicies.Count > 0)
                {
                    bool found = false;
                    for (int i = 0; i < ifoLists.Length && !found; i++)
                    {
                        foreach (PolicyMapping item in ifoLists[i].cqbt())
                        {
                            var user = item.cyzb();
                            if (user != null && forbiddenPolicies.Contains(user))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (found)
                        return false;
                }

            }
        }

        return true;
    }

    public object Clone()
    {
        return new CertificateMatcher(this);
    }

    /// <summary>
    /// Gets the certificate that an accepted certificate must equal, or null to skip this check.
    /// </summary>
    public Certificate2 GetIssuer()
    {
        return issuer;
    }

    /// <summary>
    /// Sets the certificate that an accepted certificate must equal, or null to skip this check.
    /// </summary>
    public void SetIssuer(Certificate2 value)
    {
        issuer = value;
    }

    /// <summary>
    /// Gets the date at which an accepted certificate must be valid, or null to skip this check.
    /// </summary>
    public DateTime? GetValidAt()
    {
        return validAt;
    }

    /// <summary>
    /// Sets the date at which an accepted certificate must be valid, or null to skip this check.
    /// </summary>
    public void SetValidAt(DateTime? value)
    {
        validAt = value;
    }

    /// <summary>
    /// Gets the key identifier an accepted certificate must have, or null to skip this check.
    /// </summary>
    public KeyIdentifier GetKeyIdentifier()
    {
        return keyIdentifier;
    }

    /// <summary>
    /// Sets the key identifier an accepted certificate must have, or null to skip this check.
    /// </summary>
    public void SetKeyIdentifier(KeyIdentifier value)
    {
        keyIdentifier = value;
    }

    /// <summary>
    /// Gets the signature algorithm an accepted certificate must have, or null to skip this check.
    /// </summary>
    public SignatureAlgorithm GetSignatureAlgorithm()
    {
        return signatureAlgorithm;
    }

    /// <summary>
    /// Sets the signature algorithm an accepted certificate must have, or null to skip this check.
    /// </summary>
    public void SetSignatureAlgorithm(SignatureAlgorithm value)
    {
        signatureAlgorithm = value;
    }

    /// <summary>
    /// Gets the subject key an accepted certificate must have, or null to skip this check.
    /// </summary>
    public BigNumber2 GetSubjectKey()
    {
        return subjectKey;
    }

    /// <summary>
    /// Sets the subject key an accepted certificate must have, or null to skip this check.
    /// </summary>
    public void SetSubjectKey(BigNumber2 value)
    {
        subjectKey = value;
    }

    /// <summary>
    /// Adds a required policy name.
    /// </summary>
    public void AddRequiredPolicy(GeneralName name)
    {
        requiredPolicies.Add(name);
    }

    /// <summary>
    /// Adds a required policy name given in its encoded form.
    /// </summary>
    public void AddRequiredPolicyBytes(byte[] bytes)
    {
        this.AddRequiredPolicy(GeneralName.GetInstance(Asn1Object.bqoy(bytes)));
    }

    /// <summary>
    /// Replaces the required policy names.
    /// </summary>
    public void SetRequiredPolicies(IEnumerable<object> value)
    {
        requiredPolicies = ToPolicySet(value);
    }

    /// <summary>
    /// Adds a forbidden policy name.
    /// </summary>
    public void AddForbiddenPolicy(GeneralName name)
    {
        this.forbiddenPolicies.Add(name);
    }

    /// <summary>
    /// Adds a forbidden policy name given in its encoded form.
    /// </summary>
    public void AddForbiddenPolicyBytes(byte[] value)
    {
        this.AddForbiddenPolicy(GeneralName.GetInstance(Asn1Object.bqoy(value)));
    }

    /// <summary>
    /// Replaces the forbidden policy names.
    /// </summary>
    public void SetForbiddenPolicies(IEnumerable<object> value)
    {
        forbiddenPolicies = ToPolicySet(value);
    }

    private ISet<GeneralName> ToPolicySet(IEnumerable<object> values)
    {
        var result = new HashSet<GeneralName>();
        if (values != null)
        {
            foreach (object user in values)
            {
                result.Add(GeneralName.GetInstance(user));
            }
        }

        return result;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Certificate2 issuer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime? validAt;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private KeyIdentifier keyIdentifier;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SignatureAlgorithm signatureAlgorithm;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private BigNumber2 subjectKey;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISet<GeneralName> requiredPolicies = new HashSet<GeneralName>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ISet<GeneralName> forbiddenPolicies = new HashSet<GeneralName>();
}
