/// <summary>
/// Loads signing material from the stream the base class opens for a sign configuration or options,
/// and caches each kind in its own field: an X509 certificate, a certificate holder, PKCS1, PKCS7
/// and detached PKCS7 objects, and a digital signature built on top of the certificate. Each loader
/// returns its cached value when set. Otherwise it builds the object, and on any exception it
/// clears the result and passes the error to LogError. A null result is never treated as cached, so
/// the next call tries again. ReleaseStream drops every cache along with the base stream, so
/// anything used after it is loaded again.
/// </summary>
internal sealed class CertificateProvider : SignatureStreamBase {
    /// <summary>
    /// Cached certificate shared by LoadCertificate and CreateDigitalSignature; it stays null until
    /// a load succeeds.
    /// </summary>
    private System.Security.Cryptography.X509Certificates.X509Certificate2 certificate;
    private ZenbeMex.CertificateHolder certificateHolder;
    private DraneZo.Forms.PKCS1 pkcs1;
    private DraneZo.Forms.PKCS7 pkcs7;
    private DraneZo.Forms.PKCS7Detached pkcs7Detached;
    private Aspose.Cells.DigitalSignatures.DigitalSignature digitalSignature;
    public CertificateProvider() {
    }
    /// <summary>
    /// With no configuration the path is an empty string rather than null, so callers never see a
    /// null path.
    /// </summary>
    protected override string GetCertificatePath(GalnoRas.Signature.Config.SignatureConfig config) {
        if (config == null) {
            return string.Empty;
        }
        return config.CertificatesPath;
    }
    /// <summary>
    /// Resolves the options to their configuration and uses the configuration overload, so both
    /// entry points share one cache.
    /// </summary>
    internal System.Security.Cryptography.X509Certificates.X509Certificate2 LoadCertificate(GalnoRas.Signature.Options.SignOptions options, string password, bool requirePrivateKey) {
        return this.LoadCertificate(options.GetSignatureConfig(), password, requirePrivateKey);
    }
    /// <summary>
    /// Returns the cached certificate when present. Otherwise it reads it from the sign stream,
    /// using the password only when it is non-empty. When requirePrivateKey is set, a certificate
    /// without a private key is reported through SignatureErrors.
    /// </summary>
    internal System.Security.Cryptography.X509Certificates.X509Certificate2 LoadCertificate(GalnoRas.Signature.Config.SignatureConfig config, string password, bool requirePrivateKey) {
        System.IO.Stream stream = null;
        System.Security.Cryptography.X509Certificates.X509Certificate2 result = this.certificate;
        if (result == null) {
            try {
                // A null stream leaves the result null, and nothing is reported for it.
                stream = this.GetSignStream(config);
                if (stream != null) {
                    result = this.ReadCertificate(stream, password);
                }
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203914), error);
            } finally {
                // Runs in a finally block, so the cache is written even if LogError leaves by an
                // exception; a failed load writes null.
                this.certificate = result;
            }
        }
        // If result is null, the left side of the non-short-circuit & is false, so && stops before
        // HasPrivateKey is read.
        if (result != null & requirePrivateKey && !result.HasPrivateKey) {
            SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203873), new object[0]);
        }
        return result;
    }
    /// <summary>
    /// Reads the whole sign stream into a byte array and builds the holder from it with the
    /// password.
    /// </summary>
    internal ZenbeMex.CertificateHolder LoadCertificateHolder(GalnoRas.Signature.Options.SignOptions options, string password) {
        System.IO.Stream stream = null;
        ZenbeMex.CertificateHolder result = this.certificateHolder;
        if (result == null) {
            try {
                stream = this.GetSignStream(options);
                if (stream != null) {
                    // The buffer size is the full stream length and there is no position reset
                    // first, unlike ReadCertificate, so the stream is expected to be at its start.
                    byte[] data = new byte[stream.Length];
                    stream.Read(data, 0, data.Length);
                    result = ZenbeMex.CertificateHolder.Create(data, password);
                }
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203558), error);
            }
            // This assignment comes after the catch rather than in a finally block, so it is
            // skipped if LogError throws.
            this.certificateHolder = result;
        }
        return result;
    }
    /// <summary>
    /// Builds the PKCS1 object straight from the sign stream and caches it on success.
    /// </summary>
    internal DraneZo.Forms.PKCS1 LoadPkcs1(GalnoRas.Signature.Options.SignDigitalOptions options, string password) {
        DraneZo.Forms.PKCS1 result = this.pkcs1;
        if (result == null) {
            System.IO.Stream stream = null;
            try {
                stream = this.GetSignStream((GalnoRas.Signature.Options.SignOptions)options);
                if (stream != null) {
                    result = new DraneZo.Forms.PKCS1(stream, password);
                }
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203570), error);
            } finally {
                this.pkcs1 = result;
            }
        }
        return result;
    }
    /// <summary>
    /// Same pattern as LoadPkcs1, for the PKCS7 form.
    /// </summary>
    internal DraneZo.Forms.PKCS7 GetPkcs7(GalnoRas.Signature.Options.SignDigitalOptions options, string password) {
        DraneZo.Forms.PKCS7 result = this.pkcs7;
        if (result == null) {
            System.IO.Stream stream = null;
            try {
                stream = this.GetSignStream((GalnoRas.Signature.Options.SignOptions)options);
                if (stream != null) {
                    result = new DraneZo.Forms.PKCS7(stream, password);
                }
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203584), error);
            }
            this.pkcs7 = result;
        }
        return result;
    }
    /// <summary>
    /// Same pattern for the detached PKCS7 form; the stream lives only inside the try.
    /// </summary>
    internal DraneZo.Forms.PKCS7Detached GetPkcs7Detached(GalnoRas.Signature.Options.SignOptions options, string password) {
        DraneZo.Forms.PKCS7Detached result = this.pkcs7Detached;
        if (result == null) {
            try {
                System.IO.Stream stream = this.GetSignStream(options);
                if (stream != null) {
                    result = new DraneZo.Forms.PKCS7Detached(stream, password);
                }
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203532), error);
            } finally {
                this.pkcs7Detached = result;
            }
        }
        return result;
    }
    /// <summary>
    /// Wraps the certificate, which must have a private key, in a spreadsheet digital signature.
    /// The comments and sign time are used only when the signature is first created. Later calls
    /// return the cached one, even if they pass other values, until ReleaseStream clears it.
    /// </summary>
    internal Aspose.Cells.DigitalSignatures.DigitalSignature CreateDigitalSignature(GalnoRas.Signature.Options.SignDigitalOptions options, string password, string comments, System.DateTime signTime) {
        Aspose.Cells.DigitalSignatures.DigitalSignature result = this.digitalSignature;
        if (result == null) {
            try {
                result = new Aspose.Cells.DigitalSignatures.DigitalSignature(this.LoadCertificate((GalnoRas.Signature.Options.SignOptions)options, password, true), comments, signTime);
            } catch (System.Exception error) {
                result = null;
                this.LogError(StringDecryptor.GetString(-2029203552), error);
            }
            this.digitalSignature = result;
        }
        return result;
    }
    /// <summary>
    /// Rewinds before reading and again afterward, so any other reader of the same stream starts
    /// from position zero.
    /// </summary>
    private System.Security.Cryptography.X509Certificates.X509Certificate2 ReadCertificate(System.IO.Stream stream, string password) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 result = null;
        if (stream != null) {
            StreamUtils.ResetPosition(stream);
            long length = stream.Length;
            byte[] data = new byte[length];
            stream.Read(data, 0, (int)length);
            // An empty or null password selects the constructor without a password.
            result = string.IsNullOrEmpty(password) ? new System.Security.Cryptography.X509Certificates.X509Certificate2(data) : new System.Security.Cryptography.X509Certificates.X509Certificate2(data, password);
            StreamUtils.ResetPosition(stream);
        }
        return result;
    }
    /// <summary>
    /// Clears every cached object after the base stream is released, so no object built from the
    /// old stream is reused.
    /// </summary>
    internal override void ReleaseStream() {
        base.ReleaseStream();
        this.certificate = null;
        this.certificateHolder = null;
        this.pkcs1 = null;
        this.pkcs7 = null;
        this.pkcs7Detached = null;
        this.digitalSignature = null;
    }
    /// <summary>
    /// Builds a detail string from the exception message and hands it to SignatureErrors with the
    /// caller's message.
    /// </summary>
    internal void LogError(string message, System.Exception exception) {
        string details = exception.Message;
        if (exception.StackTrace != null) {
            // The stack trace is appended only when present, and the inner exception's message is
            // added only in that case too.
            details = string.Format(StringDecryptor.GetString(-2029203500), (object)details, (object)exception.StackTrace.ToString());
            if (exception.InnerException != null) {
                details = string.Format(StringDecryptor.GetString(-2029203463), (object)details, (object)exception.InnerException.Message);
            }
        }
        SignatureErrors.ThrowFormatted(StringDecryptor.GetString(-2029203481), new object[]{message, details});
    }
}
