/*
 * Signs a PDF document with a text stamp on each selected page. Sign builds formatted text and one
 * TextStamp from the text sign options, covering colors, font, opacity, an optional fixed size and
 * rotation. For each page number it calls ApplyTextStamp, logs the signature, and stops early if
 * the progress callback returns false. ApplyTextStamp places the stamp at bounds computed by the
 * options' renderer, records the signature with a vertically mirrored Y, and adds the stamp to the
 * page. Option resources are released in a finally block, even on early return or an exception.
 */
using System.Drawing;
using DraneZo.Facades;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using Document = DraneZo.Document;
using PdfPage = DraneZo.Page;
using TextStamp = DraneZo.TextStamp;
using Rectangle = System.Drawing.Rectangle;

internal sealed class PdfTextSignatureHandler : TypeCache<PdfTextSignatureHandler>, ISignatureHandler4 {
    internal static void ApplyTextStamp(TextSignOptions options, PdfPage page, TextStamp stamp, SizeF textSize)
    {
            // The renderer is given this page before its bounds are evaluated with the default
            // stamp height and width.
            options.GetOrCreateRenderer().Calculate(page);

            Rectangle bounds = options.GetOrCreateRenderer().EvaluateSignatureBounds(
                SignatureStampHelper.DefaultHeight(),
                SignatureStampHelper.DefaultWidth());

            stamp.XIndent = bounds.Left;
            stamp.YIndent = bounds.Top;
            stamp.Width = bounds.Width;
            stamp.Height = bounds.Height;

        // The Y value is mirrored within the page height only after the stamp has been positioned.
        // For example, an 842-high page with Y 100 and height 50 gives 692.
        bounds.Y = (int) page.Rect.Height - bounds.Y - bounds.Height;
        int id = SignatureStampHelper.WriteSignature(bounds, options, page.Number, options.SignatureID, null);
            stamp.setStampId(id);

            page.AddStamp(stamp);

    }

    public void Sign(SignedDocumentProcessor document, SignOptions option)
    {
       
        // Documents whose inner document is not a PDF document are left unsigned without an error.
        var _document = document.GetDocument().GetInnerDocument() as Document;
        if(_document != null)
        {
            // Option types other than text sign options are ignored here.
            TextSignOptions signOption = option as TextSignOptions;
            if (signOption != null)
            {
                try
                {
                    SignatureFont font = signOption.GetFont();
                   
                        FormattedText text = new FormattedText(signOption.Text, signOption.ForeColor,
                            signOption.GetBackgroundColor(), font.FamilyName, EncodingType.Identity_h, true, font.Size);

                        SizeF ts = new SizeF(text.TextWidth, text.TextHeight);

                        TextStamp st = new TextStamp(text);
                        st.TextState.BackgroundColor = SignFillApplier.GetPdfColor(signOption);
                        st.TextState.ForegroundColor = SignatureStampHelper.ToPdfColor(signOption.ForeColor);
                        st.TextState.FontSize = font.Size;
                        st.TextState.FontStyle = font.ToFontStyles();
                        st.TextState.Underline = font.Underline;
                        st.TextState.StrikeOut = font.Strikeout;
                        st.Opacity = TransparentSignatureRenderer.GetOpacityFromOptions(signOption);

                        // A positive width or height fixes that dimension and turns on scaling; a
                        // zero or negative value leaves the default.
                        if (signOption.Width > 0)
                        {
                            st.Width = (double)signOption.Width;
                            st.Scale = true;
                        }
                        if (signOption.Height > 0)
                        {
                            st.Height = (double)signOption.Height;
                            st.Scale = true;
                        }



                        // The angle goes through ComplementAngle before use, and a zero angle
                        // leaves the stamp unrotated.
                        if (signOption.RotationAngle != 0)
                            st.RotateAngle = SignatureStampHelper.ComplementAngle(signOption.RotationAngle);


                        // The same stamp object is reused on every selected page.
                        foreach (int position in signOption.GetPageNumbers(_document.Pages.Count))
                        {
                            PdfPage p = _document.Pages[position];
                            ApplyTextStamp(signOption, p, st, ts);

                            document.LogSignatureAdded(signOption, position);
                            // Returning here still runs the finally block, so resources are
                            // released when processing is cancelled.
                            if (!document.RaiseProcessProgress())
                                return;
                        }
                    
                }
                finally
                {
                    signOption.ReleaseResources();
                }
            }

        }

        }
           

}
