/*
 * Reads a certificate structure by walking an IRowNode one element at a time. Every call to
 * Sibling() consumes the next element, so each getter moves the shared position forward. The
 * constructor takes the first element as the certificate store. GetCerts2, GetCrls2 and
 * GetAllCertificates must run in that order. An element that was read but not matched is parked in
 * current, so the next of these calls inspects it instead of reading past it.
 */
using System.IO;

sealed class CertificateSet
{
    private IRowNode sequence;
    private OctetStringWrapper certificateStore;
    private object current;
    private bool certsRead;
    private bool crlsRead;

    public CertificateSet(IRowNode objs)
    {
        this.sequence = objs;
        this.certificateStore = (OctetStringWrapper) objs.Sibling();
    }

    /// <summary>
    /// Accepts an EncodableSequence, through its CreateCollection, or an IRowNode. Any other type
    /// ends in an IOException naming that type.
    /// </summary>
    public static CertificateSet FromObject(object obj)
    {
        if (obj is EncodableSequence)
        {
            return new CertificateSet(((EncodableSequence) obj).CreateCollection());
        }
        else if (obj is IRowNode)
        {
            return new CertificateSet((IRowNode) obj);
        }
        throw new IOException("unknown object encountered: " + obj.GetType().Name);
    }

    public OctetStringWrapper GetCertificateStore()
    {
        return this.certificateStore;
    }

    public IGroupNode GetCertificateData()
    {
        return (IGroupNode) this.sequence.Sibling();
    }

    public DocumentPair GetCertificateInfo()
    {
        return new DocumentPair((IRowNode) this.sequence.Sibling());
    }

    public IGroupNode GetCerts2()
    {
        this.certsRead = true;
        this.current = this.sequence.Sibling();
        // If the element is not a sized node with Size() of 0, it stays in current and null is
        // returned, so GetCrls2 checks that same element.
        if (this.current is ISizedNode)
        {
            if (((ISizedNode) this.current).Size() == 0)
            {
                IGroupNode certs = (IGroupNode) ((ISizedNode) this.current).Resize(17, false);
                this.current = null;
                return certs;
            }
        }
        return null;
    }

    public IGroupNode GetCrls2()
    {
        if (!this.certsRead)
        {
            throw new IOException("GetCerts() has not been called.");
        }
        this.crlsRead = true;
        // current is null when GetCerts2 consumed its element, and in that case a fresh element is
        // read.
        if (this.current == null)
        {
            this.current = this.sequence.Sibling();
        }
        if (this.current is ISizedNode)
        {
            if (((ISizedNode) this.current).Size() == 1)
            {
                IGroupNode crls = (IGroupNode) ((ISizedNode) this.current).Resize(17, false);
                this.current = null;
                return crls;
            }
        }
        return null;
    }

    public IGroupNode GetAllCertificates()
    {
        if (
            !this.certsRead ||
                !this.crlsRead)
        {
            throw new IOException("GetCerts() and/or GetCrls() has not been called.");
        }
        if (this.current == null)
        {
            this.current = this.sequence.Sibling();
        }
        return (IGroupNode) this.current;
    }
}
