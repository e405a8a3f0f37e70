/*
 * Signs a Word document with one or more digital signatures in two passes. In the first pass, when
 * the sign options have appearances, it inserts a signature line for each digital appearance
 * option and stores the line's id in that option. It also sets the matching shape to no wrapping
 * and in front of text. In the second pass it exports the document into memory and chains the
 * signatures, so each option signs the previous option's output. Intermediate results stay in
 * MemoryStreams, and only the final signature writes to the document's output stream.
 * ApplyDigitalSignature performs one signing step.
 */
using System;
using System.IO;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;

internal sealed class WordDigitalSigner : TypeCache<WordDigitalSigner>, ISigner {
    public void Sign(SignedDocumentProcessor processor) {
        DocumentRenderContext context = processor as DocumentRenderContext;
        Stream source;
        Stream target;
        bool disposeSource;
        bool isLast;

        if (processor.GetSignOptions().HasAppearance()) {
            ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(context.Document());
            foreach (SignOptions options in processor.GetSignOptions().GetItems()) {
                DigitalSignOptions digitalOptions = options as DigitalSignOptions;
                if (digitalOptions != null && digitalOptions.IsDigitalSignatureAppearance()) {
                    DigitalSignatureAppearance appearance = digitalOptions.Appearance as DigitalSignatureAppearance;
                    if (appearance != null) {
                        ZenbeMex.Drawing.SignatureLine signatureLine = builder.InsertSignatureLine(new ZenbeMex.SignatureLineOptions()).SignatureLine;
                        signatureLine.AllowComments = true;
                        signatureLine.ShowDate = true;
                        signatureLine.DefaultInstructions = true;
                        signatureLine.Signer = appearance.Signer;
                        signatureLine.SignerTitle = appearance.Title;
                        signatureLine.Email = appearance.Email;
                        // ApplyDigitalSignature later passes the id stored here as
                        // SignatureLineId, which binds the signature to this line.
                        digitalOptions.SetSignatureId(signatureLine.Id);

                        // Finds the shape holding the new line by its id, so that only that
                        // shape's wrapping and layering change.
                        ZenbeMex.Node[] nodes = context.Document().GetChildNodes(ZenbeMex.NodeType.Shape, true).ToArray();
                        for (int i = 0; i < nodes.Length; i++) {
                            ZenbeMex.Drawing.Shape shape = nodes[i] as ZenbeMex.Drawing.Shape;
                            if (shape != null && shape.SignatureLine != null && shape.SignatureLine.Id == digitalOptions.GetSignatureId()) {
                                shape.WrapType = ZenbeMex.Drawing.WrapType.None;
                                shape.BehindText = false;
                                break;
                            }
                        }

                        // A false result from progress reporting stops inserting further lines,
                        // and cancellation below does the same.
                        if (!processor.RaiseProcessProgress()) {
                            break;
                        }
                    }
                }
                if (processor.GetIsCanceled()) {
                    break;
                }
            }
        }

        disposeSource = true;
        source = new MemoryStream();
        TypeCache<DocumentSignatureSaver>.GetOrCreate().ExportToStream(source, processor);
        // Rewound so the first signing step reads the exported document from its beginning.
        StreamHelper.RewindIfSeekable(source);
        // With a single option, the first step already writes to the final output.
        isLast = processor.GetSignOptions().GetItems().Count == 1;

        string extension = WordProcessingSaveOptions.GetOutputExtension(processor.GetLoadOptions(), processor.GetSaveOptions(), context.Enabled());
        foreach (SignOptions options in processor.GetSignOptions().GetItems()) {
            if (isLast) {
                target = processor.GetDocument3().CreateOutputStream(extension);
            } else {
                target = new MemoryStream();
            }
            DigitalSignOptions digitalOptions = options as DigitalSignOptions;
            ApplyDigitalSignature(context, source, target, digitalOptions, isLast);
            processor.GetProgressTracker().AddProcessedBytes(target.Length);
            processor.LogSignatureAdded(digitalOptions, 0);
            if (disposeSource) {
                source.Close();
                source.Dispose();
            }
            disposeSource = true;
            if (!isLast) {
                // The signed output becomes the input of the next step, so the signatures build up
                // in order.
                source = target;
                StreamHelper.RewindIfSeekable(source);
            }
            // True when the next option is the final one. With three options, step 0 gives false
            // and step 1 gives true, so step 2 writes to the output stream.
            isLast = processor.GetSignOptions().GetItems().IndexOf(options) == processor.GetSignOptions().GetItems().Count - 2;
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions options) {
    }

    internal static void ApplyDigitalSignature(DocumentRenderContext context, Stream source, Stream target, DigitalSignOptions options, bool isLast) {
        ZenbeMex.DigitalSignatures.CertificateHolder certificateHolder = options.CreateZenbeMexHolder();
        // With no certificate holder, the source is copied to target unsigned.
        if (certificateHolder != null) {
            DigitalSignatureSettings settings = options.CreateSignatureContext();
            ZenbeMex.DigitalSignatures.SignOptions signOptions = new ZenbeMex.DigitalSignatures.SignOptions() { Comments = settings.GetComments(), SignTime = settings.GetSignTime() };
            // An empty id means no signature line was inserted for this option, so the signature
            // is not bound to a line.
            if (options.GetSignatureId() != Guid.Empty) {
                signOptions.SignatureLineId = options.GetSignatureId();
                if (options.HasImageSourceData()) {
                    byte[] image = StreamHelper.ReadAllBytes(options.GetOrCreateStream());
                    signOptions.SignatureLineImage = image;
                }
            }
            // A password from the load options lets the signing step open an encrypted document.
            if (!string.IsNullOrEmpty(context.GetLoadOptions().Password)) {
                signOptions.DecryptionPassword = context.GetLoadOptions().Password;
            }
            ZenbeMex.DigitalSignatures.DigitalSignatureUtil.Sign(source, target, certificateHolder, signOptions);
        } else {
            source.CopyTo(target);
        }
    }
}
