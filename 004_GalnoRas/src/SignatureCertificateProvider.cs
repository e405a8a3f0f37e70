/*
 * Loads signing material from the stream described by the signature settings and caches one object
 * per kind: X509 certificate, Words certificate holder, PDF PKCS1, PKCS7, detached PKCS7,
 * spreadsheet signature and slides signature. Each getter returns its cached field when it is set.
 * Otherwise it reads the stream, builds the object and stores it, turning any exception into null
 * plus a report through LogCertificateError. A null result is stored too, so a later call tries
 * again. The spreadsheet and slides signatures are built from GetCertificate and so reuse its
 * cached certificate, and ResetSource clears every cache together with the base source.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature;
using GalnoRas.Signature.Options;

internal sealed class SignatureCertificateProvider : DocumentSource2
{
    /// <summary>
    /// Cached certificate from GetCertificate; this and the other cache fields are hidden from
    /// debugger views.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private X509Certificate2 certificate;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.DigitalSignatures.CertificateHolder certificateHolder;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DraneZo.Forms.PKCS1 pkcs1;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DraneZo.Forms.PKCS7 pkcs7;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DraneZo.Forms.PKCS7Detached pkcs7Detached;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Cells.DigitalSignatures.DigitalSignature spreadsheetSignature;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Slides.DigitalSignature slidesSignature;

    /// <summary>
    /// Opens the stream for the settings carried by the options, which the format-specific getters
    /// then read.
    /// </summary>
    public override System.IO.Stream GetSignedStream(SignOptions a)
    {
        return base.LoadStream(a.GetSignatureSettings());
    }

    internal X509Certificate2 GetCertificate(SignOptions a, string b, bool c)
    {
        return this.GetCertificate(a.GetSignatureSettings(), b, c);
    }

    /// <summary>
    /// b is the certificate password and c demands a private key; a missing private key is
    /// reported, but the certificate is still returned.
    /// </summary>
    internal X509Certificate2 GetCertificate(SignatureSettings a, string b, bool c)
    {
        System.IO.Stream d = null;
        X509Certificate2 e = this.certificate;
        if (e == null)
        {
            try
            {
                d = this.LoadStream(a);

                if (d != null)
                    e = LoadCertificate(d, b);
            }
            catch (Exception g)
            {
                e = null;
                this.LogCertificateError("X509Certificate2", g);
            }
            finally
            {
                // Stored even when null, so a missing stream or a failed load is retried on the
                // next call.
                this.certificate = e;
            }
        }

        // Check certificate has private key
        if (e != null && c && !e.HasPrivateKey)
            ErrorReporter2.Report("GALNORAS.SIGNATURE.CONFIG.CERTIFICATEDOESNOTCONTAINPRIVATEKEY");

        return e;
    }

    /// <summary>
    /// Not cached: each call reads the whole stream again and yields null when there is no stream
    /// or reading fails.
    /// </summary>
    internal byte[] GetRawCertificateData(SignatureSettings a)
    {
        System.IO.Stream b = null;
        byte[] c = null;
        try
        {
            b = this.LoadStream(a);

            if (b != null)
                c = StreamHelper.ReadAllBytes(b);

        }
        catch (Exception d)
        {
            c = null;
            this.LogCertificateError("GetX509CertificateRawData", d);
        }
        return c;
    }
    internal ZenbeMex.DigitalSignatures.CertificateHolder GetWordsCertificateHolder(SignOptions a, string b)
    {
        System.IO.Stream c = null;
        var d = this.certificateHolder;

        if (d == null)
        {
            try
            {
                c = GetSignedStream(a);

                if (c != null)
                {
                    // The buffer is sized from the stream length, so the stream must report its
                    // Length.
                    var e = new byte[c.Length];
                    c.Read(e, 0, e.Length);
                    d = ZenbeMex.DigitalSignatures.CertificateHolder.Create(e, b);
                }
            }
            catch (Exception f)
            {
                d = null;
                this.LogCertificateError("Words", f);
            }

            this.certificateHolder = d;

        }
        return d;
    }
    internal DraneZo.Forms.PKCS1 GetPdfPkcs1(DigitalSignOptions a, string b)
    {
        var c = this.pkcs1;

        if (c == null)
        {
            System.IO.Stream l = null;

            try
            {
                l = GetSignedStream(a);

                if (l != null)
                    c = new DraneZo.Forms.PKCS1(l, b);

            }
            catch (Exception g)
            {
                c = null;
                this.LogCertificateError("PDF", g);
            }
            finally
            {
                this.pkcs1 = c;
            }
        }
        return c;
    }
    internal DraneZo.Forms.Signature GetPkcs7Signature(SignOptions a, string b)
    {
        System.IO.Stream c = null;

        DraneZo.Forms.Signature d = this.pkcs7;
        if (d == null)
        {
            try
            {
                c = GetSignedStream(a);

                if (c != null)
                    this.pkcs7 = new DraneZo.Forms.PKCS7(c, b);
            }
            catch (Exception f)
            {
                this.pkcs7 = null;
                this.LogCertificateError("PKCS7", f);
            }
            d = this.pkcs7;
        }

        // When no PKCS7 could be built, an external signature is made from the certificate in the
        // options' Signature; this fallback is not cached and is rebuilt on every call.
        if (d == null)
        {
            try
            {
                if (a is DigitalSignOptions signOptions && signOptions.Signature != null)
                    d = new DraneZo.Forms.ExternalSignature(signOptions.Signature.Certificate);
            }
            catch (Exception e)
            {
                d = null;
                this.LogCertificateError("ExternalSignature", e);
            }
        }

        return d;
    }

    internal DraneZo.Forms.PKCS7Detached GetPkcs7Detached(SignOptions a, string b)
    {
        System.IO.Stream c = null;

        var d = this.pkcs7Detached;
        if (d == null)
        {
            try
            {
                c = GetSignedStream(a);

                if (c != null)
                    this.pkcs7Detached = new DraneZo.Forms.PKCS7Detached(c, b);

            }
            catch (Exception e)
            {
                this.pkcs7Detached = null;
                this.LogCertificateError("PKCS7Detached", e);
            }
            finally
            {
                d = this.pkcs7Detached;
            }
        }
        return d;
    }
    internal Aspose.Cells.DigitalSignatures.DigitalSignature GetSpreadsheetSignature(DigitalSignOptions a, string b, string c, DateTime l)
    {
        var d = this.spreadsheetSignature;

        if (d == null)
        {
            try
            {
                // The certificate is loaded with a private key required, and the comments c and
                // time l go into the signature.
                this.spreadsheetSignature = new Aspose.Cells.DigitalSignatures.DigitalSignature(this.GetCertificate(a, b, true), c, l);
            }
            catch (Exception f)
            {
                d = null;
                this.LogCertificateError("Spreadsheets", f);
            }
            d = this.spreadsheetSignature;
        }

        return d;
    }

    internal Aspose.Cells.DigitalSignatures.DigitalSignature CreateSpreadsheetSignature(DigitalSignOptions a, string b, string c, DateTime l)
    {
        byte[] d = null;
        // Shares the spreadsheetSignature cache with GetSpreadsheetSignature, so whichever runs
        // first decides the object both return until ResetSource.
        var e = this.spreadsheetSignature;

        if (e == null)
        {
            try
            {
                d = this.GetRawCertificateData(a.GetSignatureSettings());

                // Raw certificate bytes with password b are preferred; the certificate in the
                // options' Signature is used only when the stream gives no bytes.
                if (d != null)
                    this.spreadsheetSignature = new Aspose.Cells.DigitalSignatures.DigitalSignature(d, b, c, l);
                else if (a.Signature?.Certificate != null)
                    this.spreadsheetSignature = new Aspose.Cells.DigitalSignatures.DigitalSignature(a.Signature.Certificate, c, l);

                // Neither source produced a signature, which is reported as a configuration error.
                if (this.spreadsheetSignature == null)
                    ErrorReporter2.Report("GALNORAS.SIGNATURE.CONFIG.CANTCREATECERTIFICATE");
            }
            catch (Exception f)
            {
                this.spreadsheetSignature = null;
                this.LogCertificateError("Spreadsheets", f);
            }
            e = this.spreadsheetSignature;
        }

        return e;
    }

    internal Aspose.Slides.DigitalSignature GetSlidesSignature(DigitalSignOptions a, string b, string c)
    {
        var l = this.slidesSignature;

        if (l == null)
        {
            try
            {
                // The certificate is loaded with a private key required, and c becomes the
                // signature's comments.
                l = new Aspose.Slides.DigitalSignature(this.GetCertificate(a, b, true));
                l.Comments = c;
            }
            catch (Exception d)
            {
                l = null;
                this.LogCertificateError("Presentations", d);
            }
            finally
            {
                this.slidesSignature = l;
            }
        }
        return l;
    }

    internal static X509Certificate2 LoadCertificate(Stream a, string b)
    {
        X509Certificate2 c = null;
        if (a != null)
        {
            // Rewinding before and after reading lets the same stream be read again by other
            // loaders.
            StreamHelper.RewindIfSeekable(a);
            var d = a.Length;
            var e = new byte[d];
            a.Read(e, 0, (int)d);
            // A null or empty password selects the constructor without a password.
            c = string.IsNullOrEmpty(b) ? new X509Certificate2(e) : new X509Certificate2(e, b);
            StreamHelper.RewindIfSeekable(a);
        }
        return c;
    }

    /// <summary>
    /// Clears all cached signing objects so the next getter reloads from the current settings.
    /// </summary>
    internal override void ResetSource()
    {
        base.ResetSource();

        certificate = null;
        certificateHolder = null;
        pkcs1 = null;
        pkcs7 = null;
        pkcs7Detached = null;
        spreadsheetSignature = null;
        slidesSignature = null;
    }

    internal void LogCertificateError(string a, Exception b)
    {
        var c = b.Message;
        if (b.StackTrace != null)
        {
            c = $"{c}. StackTrace: {b.StackTrace.ToString()}";

            if (b.InnerException != null)
                c = $"{c}. Inner: {b.InnerException.Message}";
        }
        // a names the format that failed, such as "PDF" or "Spreadsheets".
        ErrorReporter2.Report("GALNORAS.SIGNATURE.DIGITAL.WRONGCERTIFICATE", a, c);
    }
}
