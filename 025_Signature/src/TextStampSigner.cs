using System;
using DraneZo;
using GalnoRas.Signature.Options;
using System.Drawing;

/// <summary>
/// Pdf text signer.
/// </summary>
internal sealed class TextStampSigner : SingletonBase<TextStampSigner>, ISignHandler2
{
    internal static void ApplyTextStamp(PdfSignTextOptions signOptions, Page page, TextStamp textStamp, SizeF textSize)
    {
        DraneZo.Rectangle selectionRectangle = StampFactory.ComputeSignRectForSize(page, signOptions, textSize);

        textStamp.XIndent = selectionRectangle.LLX;
        textStamp.YIndent = selectionRectangle.LLY;
        textStamp.Width = selectionRectangle.Width;
        textStamp.Height = selectionRectangle.Height;
        
        page.AddStamp(textStamp);
    }

    /// <summary>
    /// Sign specified document with specified signature options.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="signOptions">Signature text options.</param>
    public void Sign(SigningContext context, SignOptions signOptions)
    {
        Document document = context.GetDocument() as Document;
        if (document != null)
        {
            PdfSignTextOptions textOptions = signOptions as PdfSignTextOptions;
            if (textOptions != null)
            {
                var text = new DraneZo.Facades.FormattedText(textOptions.Text,
                                                                textOptions.ForeColor,
                                                                textOptions.BackgroundColor,
                                                                textOptions.Font.FontFamily,
                                                                DraneZo.Facades.EncodingType.Identity,
                                                                true, textOptions.Font.FontSize);

                SizeF textSize = new SizeF(text.TextWidth, text.TextHeight);

                TextStamp textStamp = new TextStamp(text);

                textStamp.TextState.BackgroundColor = SignFillHelper.ToPdfColor(textOptions);
                textStamp.TextState.ForegroundColor = StampFactory.ToPdfColor(textOptions.ForeColor);
                textStamp.TextState.FontSize = (float)(textOptions.Font.FontSize);
                textStamp.TextState.FontStyle = textOptions.Font.FontTypedStyle;
                textStamp.TextState.Underline = textOptions.Font.Underline;
                textStamp.TextState.StrikeOut = textOptions.Font.Strikeout;
                textStamp.Opacity = ImageConverter.GetOpacity(textOptions);

                if (textOptions.Width > 0)
                {
                    textStamp.Width = textOptions.Width;
                    textStamp.Scale = true;
                }

                if (textOptions.Height > 0)
                {
                    textStamp.Height = textOptions.Height;
                    textStamp.Scale = true;
                }

                if (textOptions.SignatureID > 0)
                    textStamp.setStampId(textOptions.SignatureID);

                if (textOptions.RotationAngle != 0)
                    textStamp.RotateAngle = StampFactory.NormalizeRotation(textOptions.RotationAngle);

                foreach (int index in textOptions.GetPageNumbers(document.Pages.Count))
                {
                    Page page = document.Pages[index]; 
                    ApplyTextStamp(textOptions, page, textStamp, textSize);
                    context.RaiseProgress();
                }
            }
        }
    }
}
