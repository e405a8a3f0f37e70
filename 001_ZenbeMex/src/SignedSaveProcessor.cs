/*
 * Saves a document in signed form for each queued save task. ExecuteCore drains two task stacks,
 * routing each task to a signed group when its format equals fgtr().bvfn() (or, for the second
 * stack only, when bvfr() is set and the task is fixed-page) and to an unsigned group otherwise.
 * The signed group shares one stream produced by a single DigitalSignatureUtil.Sign call; each
 * unsigned task instead gets signature details on its save options and saves the result document.
 * The static methods pass straight through to DigitalSignatureUtil.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZenbeMex;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.LowCode;
using ZenbeMex.Saving;

internal sealed class SignedSaveProcessor : Processor {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SignerContext context;

    internal SignedSaveProcessor(SignerContext signerContext) : base(signerContext) {
        context = signerContext;
    }

    public static SignedSaveProcessor Create(SignerContext signerContext) {
        return new SignedSaveProcessor(signerContext);
    }

    protected override void ExecuteCore() {
        List<DocumentSaver> signedTasks = new List<DocumentSaver>();
        List<DocumentSaver> unsignedTasks = new List<DocumentSaver>();

        while (fgtu().Count > 0) {
            DocumentSaver task = fgtu().Pop();

            if (task.GetFormat() == fgtr().bvfn()) signedTasks.Add(task);
            else unsignedTasks.Add(task);
        }

        while (fgtt().Count > 0) {
            DocumentSaver task = fgtt().Pop();

            if ((fgtr().bvfr() && task.IsFixedPageFormat()) || task.GetFormat() == fgtr().bvfn()) signedTasks.Add(task);
            else unsignedTasks.Add(task);
        }

        // Signing runs at most once, and only if some task needs it.
        if (signedTasks.Count > 0) {
            MemoryStream document = new MemoryStream();

            try {
                if (fgtr().bvfm()) {
                    // When bvfm() holds, the source is read from the file at bvfo() and closed
                    // after signing; otherwise bvfp() is passed to Sign.
                    using (FileStream inDoc = File.OpenRead(fgtr().bvfo())) 
                    {
                        DigitalSignatureUtil.Sign(inDoc, document, context.CertificateHolder, context.SignOptions);
                    }
                } else DigitalSignatureUtil.Sign(fgtr().bvfp(), document, context.CertificateHolder, context.SignOptions);

                foreach (DocumentSaver task in signedTasks) {
                    // The stream is shared, so it is rewound before each save to give every task
                    // the signed bytes from the start.
                    document.Position = 0L;
                    task.SaveStream(document);
                }
            } finally {
                ((IDisposable)document).Dispose();
            }
        }

        // Unsigned tasks run after all signed ones.
        foreach (DocumentSaver task in unsignedTasks) ApplySignatureDetails(task);
    }

    protected override void CheckArgumentsSet() {
        // A missing certificate fails before the base checks run.
        if (context.CertificateHolder == null) throw new ArgumentException(StringTable.cgza(1246940282));

        base.CheckArgumentsSet();
    }

    private void ApplySignatureDetails(DocumentSaver task) {
        // Fetched on first use and reused by later unsigned tasks.
        if (mResultDocument == null) mResultDocument = fgtr().bvfj();

        SaveOptions saveOptions = task.GetSaveOptions();
        // Each case casts the options to the type for its format family, and every family except
        // PDF gets a DigitalSignatureDetails built from the certificate and sign options.
        switch (saveOptions.SaveFormat) {
            case SaveFormat.Doc:
            case SaveFormat.Dot:
                ((DocSaveOptions)saveOptions).DigitalSignatureDetails = new DigitalSignatureDetails(context.CertificateHolder, context.SignOptions);

                break;
            case SaveFormat.Docx:
            case SaveFormat.Docm:
            case SaveFormat.Dotx:
            case SaveFormat.Dotm:
                ((OoxmlSaveOptions)saveOptions).DigitalSignatureDetails = new DigitalSignatureDetails(context.CertificateHolder, context.SignOptions);

                break;
            case SaveFormat.Odt:
            case SaveFormat.Ott:
                ((OdtSaveOptions)saveOptions).DigitalSignatureDetails = new DigitalSignatureDetails(context.CertificateHolder, context.SignOptions);

                break;
            case SaveFormat.Xps:
            case SaveFormat.OpenXps:
                ((XpsSaveOptions)saveOptions).DigitalSignatureDetails = new DigitalSignatureDetails(context.CertificateHolder, context.SignOptions);

                break;
            case SaveFormat.Pdf:
                PdfSaveOptions pdfSaveOptions = (PdfSaveOptions)saveOptions;
                // PDF takes a separate details object: the certificate is always set, while date
                // and reason are copied from SignTime and Comments only when SignOptions is not
                // null.
                pdfSaveOptions.DigitalSignatureDetails = new PdfDigitalSignatureDetails();
                pdfSaveOptions.DigitalSignatureDetails.CertificateHolder = context.CertificateHolder;
                if (context.SignOptions != null) {
                    pdfSaveOptions.DigitalSignatureDetails.SignatureDate = context.SignOptions.SignTime;
                    pdfSaveOptions.DigitalSignatureDetails.Reason = context.SignOptions.Comments;
                }

                break;
            default:
                // Formats outside the listed eleven fail here with the same message id that
                // ValidateFormat uses.
                throw new ArgumentException(StringTable.cgza(1246940240));
        }

        task.SaveDocument(mResultDocument);
    }

    public static void SignStream(Stream source, Stream destination, CertificateHolder certificateHolder, SignOptions signOptions) {
        DigitalSignatureUtil.Sign(source, destination, certificateHolder, signOptions);
    }

    public static void SignFile(string sourceFileName, string destinationFileName, CertificateHolder certificateHolder, SignOptions signOptions) {
        DigitalSignatureUtil.Sign(sourceFileName, destinationFileName, certificateHolder, signOptions);
    }

    public static void RemoveAllSignaturesFromFile(string sourceFileName, string destinationFileName) {
        DigitalSignatureUtil.RemoveAllSignatures(sourceFileName, destinationFileName);
    }

    public static void RemoveAllSignaturesFromStream(Stream source, Stream destination) {
        DigitalSignatureUtil.RemoveAllSignatures(source, destination);
    }

    internal override void ValidateFormat(DocumentSaver task) {
        // Rejects formats outside IsSignableFormat before base validation runs.
        if (!IsSignableFormat(task.GetSaveOptions().SaveFormat)) throw new ArgumentException(StringTable.cgza(1246940240));

        base.ValidateFormat(task);
    }

    private static bool IsSignableFormat(SaveFormat format) {
        switch (format) {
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
