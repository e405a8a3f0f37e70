/*
 * Matches attribute holders against a stored set of names, or against a serial number plus issuer.
 * The state is a single encodable `form`, which is either a `SourceAdapter3` or a bare
 * `GeneralNames`; every method branches on which one it holds. `CollectNames` and `MatchesName`
 * both look only at entries with tag number 4 and turn them into `IssuerName` values.
 * `GetCertificates` exposes those names. `Matches` picks its comparison from the shape of `form`.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Wrapper for issuer names used to match certificates.
/// </summary>
internal sealed class CertificateFilter2 : IEqualityHelper, ICloneable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly AsnEncodable form;

    /// <summary>
    /// The wrapper's `Source()` result is stored as it is. Later casts assume it is a
    /// `SourceAdapter3` or a `GeneralNames`; any other type fails when it is used.
    /// </summary>
    public CertificateFilter2(ObjectWrapper2 wrapper)
    {
        this.form = wrapper.Source();
    }

    public CertificateFilter2(IssuerName name)
    {
        // Wraps the single name in a one-entry `GeneralNames` inside an adapter, so `Matches`
        // takes the adapter branch.
        this.form = new SourceAdapter3(new GeneralNames(new GeneralName(name)));
    }

    /// <summary>
    /// Counts first and fills second, so the array fits exactly. For tags [4, 1, 4] the result
    /// holds two names.
    /// </summary>
    private object[] CollectNames()
    {
        GeneralName[] names;
        int i;
        int j;
        GeneralNames generalNames;
        if (form is SourceAdapter3)
        {
            generalNames = ((SourceAdapter3)form).GetIssuerName();
        }
        else
        {
            // A `form` that is not `GeneralNames` throws `InvalidCastException` here.
            generalNames = (GeneralNames)form;
        }
        names = generalNames.GetNames();
        j = 0;
        for (i = 0; i != names.Length; i++)
        {
            if (names[i].GetTagNo() == 4)
            {
                j++;
            }
        }
        object[] output = new object[j];
        int k = 0;
        for (i = 0; i != names.Length; i++)
        {
            if (names[i].GetTagNo() == 4)
            {
                output[k++] = IssuerName.GetInstance((object)names[i].GetName());
            }
        }
        return output;
    }

    /// <summary>
    /// Uses the same count-then-copy pattern, this time keeping only elements that are
    /// `IssuerName`. An empty name set gives an empty array.
    /// </summary>
    public IssuerName[] GetCertificates()
    {
        object[] objects = CollectNames();

        int j;
        int i;
        int k = 0;
        for (i = 0; i != objects.Length; i++)
        {
            if (objects[i] is IssuerName)
            {
                k++;
            }
        }
        IssuerName[] certificates = new IssuerName[k];
        int l = 0;
        for (j = 0; j != objects.Length; j++)
        {
            if (objects[j] is IssuerName)
            {
                certificates[l++] = (IssuerName)objects[j];
            }
        }
        return certificates;
    }

    /// <summary>
    /// Returns true at the first tag-4 entry whose converted name is equivalent to `name`.
    /// </summary>
    private bool MatchesName(IssuerName name, GeneralNames generalNames)
    {
        GeneralName[] names = generalNames.GetNames();
        for (int i = 0; i != names.Length; i++)
        {
            GeneralName entry = names[i];
            if (entry.GetTagNo() == 4)
            {
                try
                {
                    if (IssuerName.GetInstance((object)entry.GetName()).IsEquivalent(name))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        return false;
    }

    public object Clone()
    {
        // Round-trips `form` through `ObjectWrapper2` and back via the wrapper constructor.
        return new CertificateFilter2(ObjectWrapper2.From((object)form));
    }

    public bool Matches(AttributeHolder certificate)
    {
        if (form is SourceAdapter3)
        {
            SourceAdapter3 adapter = (SourceAdapter3)form;
            // When a base certificate id is present, the certificate's serial number must equal
            // the id's serial and its issuer must match the id's issuer names. Without an id, the
            // certificate's subject is matched instead.
            if (adapter.GetBaseCertificateId() != null)
            {
                return adapter.GetBaseCertificateId().GetSerial().GetValue().Equals((object)certificate.GetSerialNumber()) && MatchesName(certificate.GetIssuer(), adapter.GetBaseCertificateId().GetIssuer());
            }
            return MatchesName(certificate.GetSubject(), adapter.GetIssuerName());
        }
        return MatchesName(certificate.GetSubject(), (GeneralNames)form);
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }
        if (!(obj is CertificateFilter2))
        {
            return false;
        }
        CertificateFilter2 instance = (CertificateFilter2)obj;
        // Equality and `GetHashCode` both delegate to `form`, so they stay consistent.
        return form.Equals(instance.form);
    }

    public override int GetHashCode()
    {
        return form.GetHashCode();
    }

    public bool Equals2(object certificate)
    {
        // Null and any non-`AttributeHolder` argument return false.
        if (certificate is AttributeHolder)
        {
            return Matches((AttributeHolder)certificate);
        }
        return false;
    }
}
