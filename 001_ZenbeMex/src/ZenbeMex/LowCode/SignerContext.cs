/*
 * Holds a certificate holder and signing options on top of the shared processor context, as plain
 * read-write properties with no checks, both null until a caller assigns them.
 */
namespace ZenbeMex.LowCode;

using ZenbeMex;
using System.Security.Cryptography.X509Certificates;
using ZenbeMex.DigitalSignatures;

public class SignerContext : ProcessorContext
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CertificateHolder mCertificateHolder;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SignOptions mSignOptions;

    /// <summary>
    /// Sets nothing, so callers must assign CertificateHolder and SignOptions after construction.
    /// </summary>
    public SignerContext()
    {
    }

    public CertificateHolder CertificateHolder
    {
        get { return mCertificateHolder; }
        set { mCertificateHolder = value; }
    }

    public SignOptions SignOptions
    {
        get { return mSignOptions; }
        set { mSignOptions = value; }
    }
}
