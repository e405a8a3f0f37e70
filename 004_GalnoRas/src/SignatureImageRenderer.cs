/*
 * Renders a PNG appearance image for a PDF digital signature when the base renderer produces no
 * stream. RequiresAppearance decides whether an image is needed, and CreateSignedStream runs the
 * same test before drawing. The image is sized from the options' renderer rectangle. It is filled
 * with the background colour, outlined with an optional border, and in preview mode overlaid with
 * text lines for the signer, date, reason, location and contact.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Options.Appearances;

internal sealed class SignatureImageRenderer : TransparentSignatureRenderer
{
    /// <summary>
    /// An image is needed when a visible border is set, when the appearance background differs from
    /// SystemColors.Window, or when the options are in preview mode. Options without a PDF
    /// appearance never count as having a background.
    /// </summary>
    public static bool RequiresAppearance(SignOptions options)
    {
        PdfDigitalSignatureAppearance appearance = options.Appearance as PdfDigitalSignatureAppearance;
        DigitalSignOptions digitalOptions = options as DigitalSignOptions;
        bool hasBorder = digitalOptions != null && digitalOptions.Border != null && digitalOptions.Border.IsVisible();
        bool hasBackground = appearance != null && appearance.Background != SystemColors.Window;
        bool isPreview = options.IsPreview();
        return hasBorder | hasBackground | isPreview;
    }

    public override Stream CreateSignedStream(SignOptions options)
    {
        Stream stream = base.CreateSignedStream(options);
        // The base result takes priority. A custom image is drawn only for PDF output that needs
        // an appearance and has no base stream.
        if (stream == null && options.DocumentType == DocumentType.Pdf && RequiresAppearance(options))
        {
            PdfDigitalSignatureAppearance appearance = options.Appearance as PdfDigitalSignatureAppearance;
            DigitalSignOptions digitalOptions = options as DigitalSignOptions;
            bool drawBorder = digitalOptions != null && digitalOptions.Border != null && digitalOptions.Border.IsVisible();
            stream = new MemoryStream();
            Rectangle bounds = options.GetOrCreateRenderer().GetRectangle(0, 0);
            int width = bounds.Width;
            int height = bounds.Height;
            using (Image image = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    // Without a PDF appearance, the image is cleared to transparent.
                    Color background = appearance != null ? appearance.Background : Color.Transparent;
                    graphics.Clear(background);
                    if (drawBorder)
                    {
                        Pen pen = digitalOptions.Border.GetPen();
                        // One is subtracted because GDI+ DrawRectangle covers width plus one
                        // pixels, so this keeps the outline inside the bitmap.
                        graphics.DrawRectangle(pen, 0, 0, width - 1, height - 1);
                    }
                    if (options.IsPreview())
                    {
                        // Default labels are used only when there is no appearance. An appearance
                        // with an empty label drops that line entirely.
                        string signedLabel = appearance != null ? appearance.DigitalSignedLabel : "Digitally signed by";
                        string dateLabel = appearance != null ? appearance.DateSignedAtLabel : "Date";
                        string reasonLabel = appearance != null ? appearance.ReasonLabel : "Reason";
                        string contactLabel = appearance != null ? appearance.ContactInfoLabel : "Contact";
                        string locationLabel = appearance != null ? appearance.LocationLabel : "Location";
                        List<string> lines = new List<string>();
                        if (!string.IsNullOrEmpty(signedLabel))
                        {
                            string subject = string.Empty;
                            // A failure while loading the certificate is logged through the
                            // signature settings, if any, and the signer line still appears with
                            // an empty subject.
                            try
                            {
                                if (digitalOptions != null && digitalOptions.GetCertificateSource() != null)
                                {
                                    X509Certificate2 certificate = digitalOptions.GetCertificateSource().LoadCertificate(digitalOptions.GetSignatureSettings(), digitalOptions.Password, false);
                                    if (certificate != null)
                                    {
                                        subject = certificate.Subject;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                options.GetSignatureSettings()?.LogError("Problems accessing certificate details", ex);
                            }
                            lines.Add(signedLabel + ":" + subject);
                        }
                        if (!string.IsNullOrEmpty(dateLabel))
                        {
                            // The date is the current UTC time, formatted by the culture-dependent
                            // default ToString.
                            lines.Add(dateLabel + ":" + DateTime.UtcNow.ToString());
                        }
                        // Reason, location and contact lines appear only when both the label and
                        // the value on the digital options are non-empty.
                        if (!string.IsNullOrEmpty(reasonLabel) && digitalOptions != null && !string.IsNullOrEmpty(digitalOptions.Reason))
                        {
                            lines.Add(reasonLabel + ":" + digitalOptions.Reason);
                        }
                        if (!string.IsNullOrEmpty(locationLabel) && digitalOptions != null && !string.IsNullOrEmpty(digitalOptions.Location))
                        {
                            lines.Add(locationLabel + ":" + digitalOptions.Location);
                        }
                        if (!string.IsNullOrEmpty(contactLabel) && digitalOptions != null && !string.IsNullOrEmpty(digitalOptions.Contact))
                        {
                            lines.Add(contactLabel + ":" + digitalOptions.Contact);
                        }
                        if (lines.Count > 0)
                        {
                            Font font = appearance != null ? appearance.GetFont() : SystemFonts.DefaultFont;
                            int margin = 3;
                            // Every line uses the height measured for the first line. For example,
                            // with a height of 14 the lines are drawn at y = 3, 23, 43, each at x
                            // = 5.
                            int lineHeight = (int)graphics.MeasureString(lines[0], font).Height;
                            int top = margin;
                            Brush brush = new SolidBrush(appearance != null ? appearance.Foreground : Color.FromArgb(76, 100, 255));
                            foreach (string line in lines)
                            {
                                graphics.DrawString(line, font, brush, 5f, (float)top);
                                top += 2 * margin + lineHeight;
                            }
                            brush.Dispose();
                        }
                    }
                }
                // After saving, the MemoryStream's position sits at the end of the PNG data, so a
                // caller must rewind it before reading.
                image.Save(stream, ImageFormat.Png);
            }
        }
        return stream;
    }
}
