/*
 * Builds a ShapeGroup of text, rule and image elements at fixed coordinates and renders it to EMF
 * bytes on a 192.75 by 96.75 canvas. The unsigned image has only the signer line. The signed image
 * adds certificate text, the scaled signature image and an optional date. The valid image adds the
 * signed content plus an icon and a mark text. All text goes through FitText, which keeps one line
 * within 182.25 units, and all fonts come from GetFont, which falls back to a second font name.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.DigitalSignatures;
using ZenbeMex.Saving;

/// <summary>
/// Renders signature line images as EMF.
/// </summary>
internal static class SignatureLineImageRenderer
{
    internal static byte[] CreateUnsignedImage(SignatureLine signatureLine)
    {
        // The document from fcld supplies the font factory through GetSecond, and RenderToEmf
        // passes its Next value to the renderer.
        IChainable doc = signatureLine.fera().Document.fcld();
        ShapeGroup shapeRenderer = new ShapeGroup(null);
        AddSignerLine(shapeRenderer, doc.GetSecond(), signatureLine.Signer, signatureLine.SignerTitle);

        return RenderToEmf(shapeRenderer, doc);
    }

    internal static byte[] CreateSignedImage(SignatureLine signatureLine)
    {
        DigitalSignature digitalSignature = signatureLine.feqy();
        return CreateSignedImage(signatureLine.Signer, signatureLine.SignerTitle, DigitalSignature.fcrl(digitalSignature.SubjectName), digitalSignature.fcrj(), digitalSignature.SignTime, signatureLine.ShowDate, signatureLine.fera().Document.fcld());
    }

    internal static byte[] CreateValidSignatureImage(SignatureLine signatureLine)
    {
        DigitalSignature digitalSignature = signatureLine.feqy();

        // Without fcrj image bytes there is nothing to draw, so the bytes from fcrm are returned
        // as they are, without rendering.
        return digitalSignature.fcrj() != null ?
            CreateValidSignatureImage(signatureLine.Signer, signatureLine.SignerTitle, DigitalSignature.fcrl(digitalSignature.SubjectName), digitalSignature.fcrj(), signatureLine.fera().Document.fcld()) :
            digitalSignature.fcrm();
    }

    /// <summary>
    /// signTime is used only when showDate is true.
    /// </summary>
    private static byte[] CreateSignedImage(string signer, string signerTitle, string signingAuthority, byte[] signatureImageBytes, System.DateTime signTime, bool showDate, IChainable doc)
    {
        ShapeGroup shapeRenderer = new ShapeGroup(null);
        AddSignedContent(shapeRenderer, doc.GetSecond(), signer, signerTitle, signingAuthority, signatureImageBytes);

        if (showDate)
        {
            AddSignDate(signTime, doc.GetSecond(), shapeRenderer);
        }

        return RenderToEmf(shapeRenderer, doc);
    }

    private static byte[] CreateValidSignatureImage(string signer, string signerTitle, string signingAuthority, byte[] signatureImageBytes, IChainable doc)
    {
        ShapeGroup shapeRenderer = new ShapeGroup(null);
        AddSignedContent(shapeRenderer, doc.GetSecond(), signer, signerTitle, signingAuthority, signatureImageBytes);
        AddValidSignatureMark(shapeRenderer, doc.GetSecond());

        return RenderToEmf(shapeRenderer, doc);
    }

    private static void AddSignedContent(ShapeGroup shapeRenderer, IStyledFontFactory renderer, string signer, string signerTitle, string signingAuthority, byte[] signatureImageBytes)
    {
        AddSignerLine(shapeRenderer, renderer, signer, signerTitle);

        FontBase font = GetFont(renderer, 8.25f, System.Drawing.FontStyle.Regular);
        // signingAuthority is inserted into a StringTable2 format string, and the result is fitted
        // to 182.25 units.
        ShapeNode2 certInfoText = new ShapeNode2(font, ColorValue2.dhwv, ColorValue2.Auto, new System.Drawing.PointF(7.5f, 92.25f), FitText(string.Format(StringTable2.Lookup(-2076815013), signingAuthority), 182.25f, font), 0);
        shapeRenderer.ahsr(certInfoText);

        ImageInfo2 image = ImageCodecHelper.LoadFromBytes(signatureImageBytes);
        // beyw and beyx go in as width and height, so the image keeps its aspect ratio at 33.75
        // units high.
        System.Drawing.SizeF scaledImageSize = ScaleToHeight(image.beyw(), image.beyx());
        Border3 imageElement = new Border3(new System.Drawing.PointF(30.75f, 18.75f), scaledImageSize, signatureImageBytes);
        shapeRenderer.ahsr(imageElement);
    }

    private static void AddSignerLine(ShapeGroup shapeRenderer, IStyledFontFactory renderer, string signer, string signerTitle)
    {
        // Large 25-size text placed just above the rule at y 56.
        ShapeNode2 signatureText = new ShapeNode2(GetFont(renderer, 25f, System.Drawing.FontStyle.Regular), ColorValue2.dhwv, ColorValue2.Auto, new System.Drawing.PointF(6.75f, 51f), StringTable2.Lookup(-2076896503), 0);
        shapeRenderer.ahsr(signatureText);

        // A filled rectangle 192 wide and 1.5 high forms the signing line.
        DrawingShape line = DrawingShape.dbyc(new System.Drawing.RectangleF(0, 56f, 192f, 1.5f));
        line.dbyc(new SolidFill(ColorValue2.dhwv));

        shapeRenderer.ahsr(line);

        FontBase font = GetFont(renderer, 8.25f, System.Drawing.FontStyle.Regular);
        // The signer name and title sit below the rule at y 68.25 and 80.25 and share one 8.25
        // font.
        ShapeNode2 signatureDate = new ShapeNode2(font, ColorValue2.dhwv, ColorValue2.Auto, new System.Drawing.PointF(7.5f, 68.25f), FitText(signer, 182.25f, font), 0);
        shapeRenderer.ahsr(signatureDate);

        ShapeNode2 signatureReason = new ShapeNode2(font, ColorValue2.dhwv, ColorValue2.Auto, new System.Drawing.PointF(7.5f, 80.25f), FitText(signerTitle, 182.25f, font), 0);
        shapeRenderer.ahsr(signatureReason);
    }

    /// <summary>
    /// For a 200 by 100 image, the scale is 0.3375 and the result is 67.5 by 33.75.
    /// </summary>
    private static System.Drawing.SizeF ScaleToHeight(float imageWidth, float fixedHeight)
    {
        // Heights under 1 give an empty size, so there is no division by zero or by a tiny value.
        if (fixedHeight < 1)
        {
            return default;
        }

        float targetHeight = 33.75f;
        float scale = targetHeight / fixedHeight;

        return new System.Drawing.SizeF(imageWidth * scale, targetHeight);
    }

    private static void AddValidSignatureMark(ShapeGroup shapeRenderer, IStyledFontFactory renderer)
    {
        byte[] iconBytes;

        // The icon stream is disposed as soon as its bytes are copied.
        using (System.IO.Stream iconStream = ResourceLoader4.fblt(StringTable2.Lookup(-2076815026)))
        {
            iconBytes = StreamUtil.ReadAllBytes(iconStream);
        }

        {
            Border3 iconElement = new Border3(new System.Drawing.PointF(7.5f, 1.5f), new System.Drawing.SizeF(10.5f, 10.5f), iconBytes);
            shapeRenderer.ahsr(iconElement);
        }

        {
            FontBase font = GetFont(renderer, 8.25f, System.Drawing.FontStyle.Regular);
            {
                ShapeNode2 validSignatureText = new ShapeNode2(font, ColorValue2.diax, ColorValue2.Auto, new System.Drawing.PointF(27f, 11.25f), FitText(StringTable2.Lookup(-2076814948), 182.25f, font), 0);
                shapeRenderer.ahsr(validSignatureText);
            }
        }
    }

    private static void AddSignDate(System.DateTime signTime, IStyledFontFactory renderer, ShapeGroup shapeRenderer)
    {
        FontBase font = GetFont(renderer, 8.25f, System.Drawing.FontStyle.Regular);
        string signTimeText = signTime.ToShortDateString();
        // The short date string is placed at the top right, at x 144, y 11.25.
        ShapeNode2 signatureText = new ShapeNode2(font, ColorValue2.dhwv, ColorValue2.Auto, new System.Drawing.PointF(144f, 11.25f), FitText(signTimeText, 182.25f, font), 0);
        shapeRenderer.ahsr(signatureText);
    }

    private static byte[] RenderToEmf(ShapeGroup shapeRenderer, IChainable doc)
    {
        ImageSaveOptions isso = new ImageSaveOptions(SaveFormat.Emf);
        isso.UseGdiEmfRenderer = false;

        System.IO.Stream imageStream = new System.IO.MemoryStream();
        try
        {
            // The canvas is a little larger than the 192-wide rule, so the rule fits inside it.
            mlk.cwsh(shapeRenderer, new System.Drawing.SizeF(192.75f, 96.75f), imageStream, isso, doc.Next());

            byte[] signatureImageBytes;

            // Writing leaves the position at the end of the stream, so it is reset before all
            // bytes are read back.
            imageStream.Position = 0;
            signatureImageBytes = StreamUtil.ReadAllBytes(imageStream);

            return signatureImageBytes;
        }
        finally
        {
            // Disposing in finally releases the stream even if rendering throws.
            imageStream.Dispose();
        }
    }

    /// <summary>
    /// Keeps only the text before the first line break. If that fits maxWidth it is returned as it
    /// is. Otherwise the result is the longest prefix that fits beside the StringTable2 suffix,
    /// followed by that suffix.
    /// </summary>
    private static string FitText(string text, float maxWidth, FontBase font)
    {
        int lineBreakPos = text.IndexOfAny(new char[] { '\r', '\n' });
        if (lineBreakPos >= 0)
            text = text.Substring(0, lineBreakPos).TrimEnd();

        float textWidth = font.cfvq(text);

        if (textWidth <= maxWidth)
        {
            return text;
        }

        // Reserves room for the suffix, then estimates the count in proportion. For example, 40
        // characters measuring 240 with 170 left give 40 * 170 / 240, about 28.3, before efpo.
        maxWidth -= font.cfvq(StringTable2.Lookup(-2076746653));
        int numChars = MathUtil.efpo(text.Length * maxWidth / textWidth);
        textWidth = font.cfvq(text.Substring(0, numChars));
        int sign = System.Math.Sign(textWidth - maxWidth);

        // Moves one character at a time toward the limit. A prefix that is too wide shrinks until
        // it fits, and one that is too narrow grows until it reaches or passes the limit.
        if (sign != 0)
        {
            while (sign == System.Math.Sign(textWidth - maxWidth))
            {
                numChars -= sign;
                textWidth = font.cfvq(text.Substring(0, numChars));
            }

            // Growing can pass the limit by one character, which is dropped here.
            if (textWidth > maxWidth)
                --numChars;
        }

        return text.Substring(0, numChars) + StringTable2.Lookup(-2076746653);
    }

    /// <summary>
    /// Asks for the font named by the first StringTable2 entry. If the layout's cfvv value fails
    /// brpv against that name, the font named by the second entry is used instead.
    /// </summary>
    private static FontBase GetFont(IStyledFontFactory renderer, float dfltSz, System.Drawing.FontStyle fntlStl)
    {
        FontBase font = renderer.CreateLayout(StringTable2.Lookup(-2076917555), dfltSz, fntlStl);

        if (!StringHelper.brpv(font.cfvv(), StringTable2.Lookup(-2076917555)))
        {
            font = renderer.CreateLayout(StringTable2.Lookup(-2076910145), dfltSz, fntlStl);
        }

        return font;
    }
}
