/*
 * Builds the EMF picture shown for a signature line by placing text, rule and image items on a
 * DrawingBuilder and rendering them to bytes. The three internal entry points choose what goes on
 * the canvas: a pending request gets only the title block, a signed line adds the subject and
 * signature image with an optional date, and the stamp variant adds a resource icon and caption
 * instead of the date. Every text item passes through TruncateText so it fits on one line, and
 * every font comes from CreateFormat, which falls back to a second family. RenderBuilder turns the
 * finished builder into EMF bytes of a fixed canvas size.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex.Saving;

namespace ZenbeMex.Drawing
{
    internal static class EmfHelpers
    {
        /// <summary>
        /// Returns data for EMF image for the signed signature line.
        /// </summary>
        internal static byte[] GetSignedContents(SignatureLine signatureLine)
        {
            DigitalSignatures.DigitalSignature sig = signatureLine.GetDigitalSignature();
            // The certificate subject name is unmasked before display, and the document model
            // supplies the font resolver and render context used later.
            return GetSignatureBody(signatureLine.Signer, signatureLine.SignerTitle, DigitalSignatures.DigitalSignature.UnmaskCertificateSubjectName(sig.SubjectName), sig.GetSignatureImage(), sig.SignTime, signatureLine.ShowDate, signatureLine.GetParentShape().Document.ToModel());
        }

        /// <summary>
        /// Returns data for EMF image for the signed signature line with a stamp,
        /// or the stored image when the signature has no image.
        /// </summary>
        internal static byte[] GetSignedContentsWithStamp(SignatureLine signatureLine)
        {
            DigitalSignatures.DigitalSignature sig = signatureLine.GetDigitalSignature();
            // Without a signature image nothing is drawn: the stored image bytes are returned as
            // they are.
            if (sig.GetSignatureImage() == null)
            {
                return sig.GetStoredImage();
            }
            return GetSignatureBodyForImage(signatureLine.Signer, signatureLine.SignerTitle, DigitalSignatures.DigitalSignature.UnmaskCertificateSubjectName(sig.SubjectName), sig.GetSignatureImage(), signatureLine.GetParentShape().Document.ToModel());
        }

        /// <summary>
        /// Returns data for EMF image for the pending request.
        /// </summary>
        internal static byte[] GetPendingSignatureContents(SignatureLine signatureLine)
        {
            ADocument doc = signatureLine.GetParentShape().Document.ToModel();
            DrawingBuilder builder = new DrawingBuilder(null);

            // Only the title block is drawn here; a pending request has no subject, image or date.
            AddTitleText(builder, doc.GetFontResolver(), signatureLine.Signer, signatureLine.SignerTitle);

            return RenderBuilder(builder, doc);
        }

        #region Signature drawing

        private static byte[] GetSignatureBody(string signer, string signerTitle, string subject, byte[] imageData, DateTime signTime, bool showDate, ADocument doc)
        {
            DrawingBuilder builder = new DrawingBuilder(null);

            AddSignatureBody(builder, doc.GetFontResolver(), signer, signerTitle, subject, imageData);

            // The subject and image are always drawn for a signed line; only the date depends on
            // the ShowDate flag.
            if (showDate)
            {
                AddSignDateText(signTime, doc.GetFontResolver(), builder);
            }

            return RenderBuilder(builder, doc);
        }

        private static byte[] GetSignatureBodyForImage(string signer, string signerTitle, string subject, byte[] imageData, ADocument doc)
        {
            DrawingBuilder builder = new DrawingBuilder(null);

            AddSignatureBody(builder, doc.GetFontResolver(), signer, signerTitle, subject, imageData);

            // The stamp icon and caption take the place of the date drawn by GetSignatureBody.
            AddSignatureImage(builder, doc.GetFontResolver());

            return RenderBuilder(builder, doc);
        }

        private static void AddSignatureBody(DrawingBuilder builder, FontResolver engine, string signer, string signerTitle, string subject, byte[] imageData)
        {
            AddTitleText(builder, engine, signer, signerTitle);

            ResolvedFont textFormat = CreateFormat(engine, 8.25f, TextFontStyle.Regular);
            // The subject is inserted into a format template and then cut to a single line within
            // the 182.25 width limit shared by all text items.
            TextItem subjectText = new TextItem(textFormat, PaletteColors.Foreground, PaletteColors.Background, new PointF(7.5f, 92.25f), TruncateText(string.Format(EncryptedStrings.Get(-746057714), subject), 182.25f, textFormat), 0f);
            builder.Add(subjectText);

            // The image bytes are read for their dimensions, which GetImageSize scales to a fixed
            // height before the image is placed.
            ImageMetadata data = ImageMetadataReader.Read(imageData);
            SizeF imageSize = GetImageSize(data.GetWidth(), data.GetHeight());
            ImageItem pict = new ImageItem(new PointF(30.75f, 18.75f), imageSize, imageData);

            builder.Add(pict);
        }

        private static void AddTitleText(DrawingBuilder builder, FontResolver engine, string signer, string signerTitle)
        {
            TextItem titleText = new TextItem(CreateFormat(engine, 25f, TextFontStyle.Regular), PaletteColors.Foreground, PaletteColors.Background, new PointF(6.75f, 51f), EncryptedStrings.Get(-745846585), 0f);
            builder.Add(titleText);

            // A thin filled rectangle across the canvas forms the rule under the title.
            PathItem line = PathItem.CreateRectangle(new RectangleF(0f, 56f, 192f, 1.5f));
            line.SetFill(new SolidFill(PaletteColors.Foreground));
            builder.Add(line);

            ResolvedFont signatureFormat = CreateFormat(engine, 8.25f, TextFontStyle.Regular);
            TextItem signerText = new TextItem(signatureFormat, PaletteColors.Foreground, PaletteColors.Background, new PointF(7.5f, 68.25f), TruncateText(signer, 182.25f, signatureFormat), 0f);
            builder.Add(signerText);
            TextItem signerTitleText = new TextItem(signatureFormat, PaletteColors.Foreground, PaletteColors.Background, new PointF(7.5f, 80.25f), TruncateText(signerTitle, 182.25f, signatureFormat), 0f);
            builder.Add(signerTitleText);
        }

        /// <summary>
        /// Returns size of the image.
        /// </summary>
        private static SizeF GetImageSize(float width, float height)
        {
            // Scale image to 33.75pt tall
            const float base_height = 33.75f;

            // Heights under one give an empty size, so a zero or tiny height never reaches the
            // division. Example: 200 by 50 gives a ratio of 0.675 and a size of 135 by 33.75.
            if (height < 1.0f)
            {
                return new SizeF();
            }

            float ratio = base_height / height;
            return new SizeF(width * ratio, base_height);
        }

        private static void AddSignatureImage(DrawingBuilder builder, FontResolver engine)
        {
            byte[] signImage;
            // The icon bytes come from an embedded resource, and the stream is closed before the
            // image item is built.
            using (Stream imageCorrectStream = ResourceStreams.Open(EncryptedStrings.Get(-746057221)))
            {
                signImage = StreamHelper.ReadToEnd(imageCorrectStream);
            }

            ImageItem img = new ImageItem(new PointF(7.5f, 1.5f), new SizeF(10.5f, 10.5f), signImage);
            builder.Add(img);

            ResolvedFont format = CreateFormat(engine, 8.25f, TextFontStyle.Regular);
            TextItem stampText = new TextItem(format, PaletteColors.Accent, PaletteColors.Background, new PointF(27f, 11.25f), TruncateText(EncryptedStrings.Get(-746057291), 182.25f, format), 0f);
            builder.Add(stampText);
        }

        private static void AddSignDateText(DateTime signTime, FontResolver syncEngine, DrawingBuilder builder)
        {
            ResolvedFont format = CreateFormat(syncEngine, 8.25f, TextFontStyle.Regular);
            string text = signTime.ToShortDateString();

            // The offsets add up to a position of x 144 and y 11.25.
            TextItem dateText = new TextItem(format, PaletteColors.Foreground, PaletteColors.Background, new PointF(6.75f + 137.25f, 39.75f - 28.5f), TruncateText(text, 182.25f, format), 0f);
            builder.Add(dateText);
        }

        private static byte[] RenderBuilder(DrawingBuilder builder, ADocument doc)
        {
            ImageSaveOptions saveOptions = new ImageSaveOptions(SaveFormat.Emf);
            // Renders with the library's own EMF writer rather than the GDI one.
            saveOptions.UseGdiEmfRenderer = false;

            using (MemoryStream stream = new MemoryStream())
            {
                DrawingRenderer.Render(builder, new SizeF(192.75f, 96.75f), stream, saveOptions, doc.GetRenderContext());
                // Writing leaves the stream at its end, so it is rewound before the bytes are
                // copied out.
                stream.Position = 0;
                return StreamHelper.ReadToEnd(stream);
            }
        }

        private static string TruncateText(string str, float width, ResolvedFont font)
        {
            // Maximum one line is used
            int eol = str.IndexOfAny(new[] { '\n', '\r' });
            // Only text before the first line break is kept, with trailing white space removed,
            // since TrimEnd with an empty array trims white space.
            if (eol >= 0)
            {
                // Cut the string
                str = str.Substring(0, eol).TrimEnd(Array.Empty<char>());
            }
            float strWidth = font.MeasureWidth(str);
            if (strWidth <= width)
            {
                return str;
            }

            // Room for the suffix is reserved first, then the cut position is estimated in
            // proportion to the measured width. Example: 40 characters measuring 240 against 180
            // of remaining room give an estimate near 30.
            width -= font.MeasureWidth(EncryptedStrings.Get(-745991382));
            int cutPos = MathHelper.ToInt(str.Length * width / strWidth);
            strWidth = font.MeasureWidth(str.Substring(0, cutPos));
            // The estimate is refined one character at a time: a positive sign means the prefix is
            // too wide and the loop shrinks it until it fits, a negative sign means it is too
            // narrow and the loop grows it until it reaches or passes the limit.
            int sign = Math.Sign(strWidth - width);
            if (sign != 0)
            {
                while (sign == Math.Sign(strWidth - width))
                {
                    cutPos -= sign;
                    strWidth = font.MeasureWidth(str.Substring(0, cutPos));
                }
                // Growing can overshoot by one step, so one character is dropped to return to the
                // longest prefix that fits.
                if (strWidth > width)
                {
                    cutPos--;
                }
            }

            return str.Substring(0, cutPos) + EncryptedStrings.Get(-745991382);
        }

        private static ResolvedFont CreateFormat(FontResolver engine, float size, TextFontStyle style)
        {
            // Attempt using the preferred font
            ResolvedFont format = engine.Resolve(EncryptedStrings.Get(-745891688), size, style);
            // If the resolver substituted another family for the preferred one, the second family
            // is resolved, and its result is used without a further check.
            if (!StringHelper.AreEqual(format.GetFamilyName(), EncryptedStrings.Get(-745891688)))
            {
                // Substitute other font
                format = engine.Resolve(EncryptedStrings.Get(-745896043), size, style);
            }

            return format;
        }

        #endregion
    }
}
