/*
 * Signs documents while saving them through DocumentSaver3 objects taken from two stacks.
 * ExecuteCore drains both stacks and splits the savers into two groups. Savers in the matching
 * group share one copy of the source signed by DigitalSignatureUtil. The rest get signature
 * details on their save options and save a result document that is loaded once. danl refuses
 * unsupported formats at registration, CheckArgumentsSet requires a certificate holder, and the
 * static helpers call DigitalSignatureUtil directly without any context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.LowCode;
using ZenbeMex.Saving;

/// <summary>
/// Represents a document signer.
/// </summary>
/// <seealso cref="ZenbeMex.LowCode.SignerContext" />
internal sealed class DigitalSignatureProcessor : Processor
{
    /// <summary>
    /// Same context object handed to the base, kept with its own type so the certificate holder and
    /// sign options can be read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SignerContext mContext;

    internal DigitalSignatureProcessor(SignerContext context) : base(context)
    {
        mContext = context;
    }

    public static DigitalSignatureProcessor Create(SignerContext context)
    {
        return new DigitalSignatureProcessor(context);
    }

    protected override void ExecuteCore()
    {
        List<DocumentSaver3> matching = new List<DocumentSaver3>();
        List<DocumentSaver3> others = new List<DocumentSaver3>();
        // Pops until empty, so this run consumes the stack; a saver matches when its file format
        // equals famw().
        while (fgna().Count > 0)
        {
            DocumentSaver3 saver = fgna().Pop();
            if (saver.GetFileFormat() == fgmx().famw())
                matching.Add(saver);
            else
                others.Add(saver);
        }

        while (fgmz().Count > 0)
        {
            DocumentSaver3 saver = fgmz().Pop();
            // && binds tighter than ||, so this reads (fana() && IsSpecialFormat()) || format
            // match: savers from this stack can also match through their special format, which
            // those from the first stack cannot.
            if (fgmx().fana() && saver.IsSpecialFormat() || saver.GetFileFormat() == fgmx().famw())
                matching.Add(saver);
            else
                others.Add(saver);
        }

        if (matching.Count > 0)
        {
            // The source is signed once into memory, however many savers match.
            MemoryStream signed = new MemoryStream();
            try
            {
                // famv() picks the source: the file at path famx() is opened for reading,
                // otherwise famy() is passed to Sign.
                if (fgmx().famv())
                {
                    using (FileStream input = File.OpenRead(fgmx().famx()))
                    {
                        DigitalSignatureUtil.Sign(input, signed, mContext.CertificateHolder, mContext.SignOptions);
                    }
                }
                else
                {
                    DigitalSignatureUtil.Sign(fgmx().famy(), signed, mContext.CertificateHolder, mContext.SignOptions);
                }

                foreach (DocumentSaver3 saver in matching)
                {
                    // Rewind before each save so every matching saver reads the signed bytes from
                    // the start rather than from the position left by the previous save.
                    signed.Position = 0;
                    saver.Save3(signed);
                }
            }
            finally
            {
                // Disposed in finally so the buffer is released even when signing or a save
                // throws.
                signed.Dispose();
            }
        }

        foreach (DocumentSaver3 saver in others)
        {
            SaveSigned(saver);
        }
    }

    protected override void CheckArgumentsSet()
    {
        // Checked before the base checks, so a missing certificate holder is reported first.
        if (mContext.CertificateHolder == null)
            throw new ArgumentException(StringTable2.Lookup(-2076971689));
        base.CheckArgumentsSet();
    }

    private void SaveSigned(DocumentSaver3 saver)
    {
        // Loaded on the first non-matching saver and kept in mResultDocument, so later savers save
        // the same document.
        if (mResultDocument == null)
            mResultDocument = fgmx().fams();
        SaveOptions options = saver.GetSaveOptions();
        SaveFormat format = saver.GetSaveOptions().SaveFormat;
        // The cases cover the same eleven formats IsSupportedFormat accepts; each casts the
        // options to the subtype for its format family, so options whose type does not fit their
        // SaveFormat throw InvalidCastException.
        switch (format)
        {
            case SaveFormat.Doc:
            case SaveFormat.Dot:
                ((DocSaveOptions)options).DigitalSignatureDetails = new DigitalSignatureDetails(mContext.CertificateHolder, mContext.SignOptions);
                break;
            case SaveFormat.Docx:
            case SaveFormat.Docm:
            case SaveFormat.Dotx:
            case SaveFormat.Dotm:
                ((OoxmlSaveOptions)options).DigitalSignatureDetails = new DigitalSignatureDetails(mContext.CertificateHolder, mContext.SignOptions);
                break;
            case SaveFormat.Odt:
            case SaveFormat.Ott:
                ((OdtSaveOptions)options).DigitalSignatureDetails = new DigitalSignatureDetails(mContext.CertificateHolder, mContext.SignOptions);
                break;
            case SaveFormat.Xps:
            case SaveFormat.OpenXps:
                ((XpsSaveOptions)options).DigitalSignatureDetails = new DigitalSignatureDetails(mContext.CertificateHolder, mContext.SignOptions);
                break;
            case SaveFormat.Pdf:
                // PDF uses its own details type: the certificate always, and sign time and
                // comments as signature date and reason only when SignOptions is set.
                PdfSaveOptions pdfOptions = (PdfSaveOptions)options;
                pdfOptions.DigitalSignatureDetails = new PdfDigitalSignatureDetails();
                pdfOptions.DigitalSignatureDetails.CertificateHolder = mContext.CertificateHolder;
                if (mContext.SignOptions != null)
                {
                    pdfOptions.DigitalSignatureDetails.SignatureDate = mContext.SignOptions.SignTime;
                    pdfOptions.DigitalSignatureDetails.Reason = mContext.SignOptions.Comments;
                }

                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076971667));
        }

        saver.Save6(mResultDocument);
    }

    public static void SignStreams(Stream source, Stream destination, CertificateHolder certificateHolder, SignOptions signOptions)
    {
        DigitalSignatureUtil.Sign(source, destination, certificateHolder, signOptions);
    }

    public static void SignFiles(string sourceFileName, string destinationFileName, CertificateHolder certificateHolder, SignOptions signOptions)
    {
        DigitalSignatureUtil.Sign(sourceFileName, destinationFileName, certificateHolder, signOptions);
    }

    public static void RemoveSignaturesFromFile(string sourceFileName, string destinationFileName)
    {
        DigitalSignatureUtil.RemoveAllSignatures(sourceFileName, destinationFileName);
    }

    public static void RemoveSignatures(Stream source, Stream destination)
    {
        DigitalSignatureUtil.RemoveAllSignatures(source, destination);
    }

    /// <summary>
    /// Rejects unsupported formats at registration with the same message as the default case in
    /// SaveSigned, before the base takes the saver.
    /// </summary>
    internal override void danl(DocumentSaver3 saver)
    {
        if (!IsSupportedFormat(saver.GetSaveOptions().SaveFormat))
            throw new ArgumentException(StringTable2.Lookup(-2076971667));
        base.danl(saver);
    }

    private static bool IsSupportedFormat(SaveFormat format)
    {
        switch (format)
        {
            case SaveFormat.Doc:
            case SaveFormat.Dot:
            case SaveFormat.Docx:
            case SaveFormat.Docm:
            case SaveFormat.Dotx:
            case SaveFormat.Dotm:
            case SaveFormat.Pdf:
            case SaveFormat.Xps:
            case SaveFormat.OpenXps:
            case SaveFormat.Odt:
            case SaveFormat.Ott:
                return true;
            default:
                return false;
        }
    }
}
