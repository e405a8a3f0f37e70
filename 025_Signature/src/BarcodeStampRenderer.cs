/*
 * Turns barcode or QR-code sign options into a PNG stream. GenerateStamp takes a pixel size from
 * text options and gets settings from GetGenerator. The builder renders a PNG, which may then be
 * redrawn onto a new bitmap with a margin and get a logo painted in its centre; the stream is
 * replaced after each of these steps. Each stage reads the stream the previous stage wrote, so
 * their order matters. When GetGenerator gives null, for example for options of neither barcode
 * type, an empty MemoryStream is returned.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.BarCode;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Генератор изображения штрих-кода
/// </summary>
internal sealed class BarcodeStampRenderer : ImageConverter
{
    #region --- Public methods ---

    /// <summary>
    /// Сгенерировать поток
    /// </summary>
    public override Stream GenerateStamp(SignOptions options)
    {
        // Zero means no size was found, so the builder's own ImageWidth and ImageHeight are left
        // as they are.
        int signatureWidth = 0;
        int signatureHeight = 0;

        SignTextOptions textOptions = options as SignTextOptions;
        if (textOptions != null)
        {
            if (textOptions.SizeMeasureType == MeasureType.Pixels)
            {
                signatureWidth = textOptions.Width;
                signatureHeight = textOptions.Height;
            }

            // For percent or millimetre sizes, the crop area supplies the pixel size when it has a
            // value; without one, both sizes stay 0.
            if (textOptions.SizeMeasureType == MeasureType.Percents || textOptions.SizeMeasureType == MeasureType.Millimeters)
            {
                if (textOptions.GetCropArea().HasValue)
                {
                    signatureWidth = textOptions.GetCropArea().Value.Width;
                    signatureHeight = textOptions.GetCropArea().Value.Height;
                }
            }
        }

        MemoryStream stream = new MemoryStream();

        // Штрих-код
        BarcodeSettings barcodeGenerator = GetGenerator(options);
        if (barcodeGenerator != null)
        {
            using (BarCodeBuilder barCode = barcodeGenerator.GetBuilder())
            {
                if (signatureWidth > 0)
                {
                    barCode.ImageWidth = signatureWidth;
                }

                if (signatureHeight > 0)
                {
                    barCode.ImageHeight = signatureHeight;
                }

                barCode.Save(stream, BarCodeImageFormat.Png);
                // The margin pass runs only when the settings are enabled and give a positive
                // scale; otherwise the builder's PNG is kept as is.
                if (barcodeGenerator.IsEnabled() && barcodeGenerator.GetScale() > 0)
                {
                    // Загрузить в памяти
                    using (Image barcode = Image.FromStream(stream))
                    {
                        // Вычисляет необходимые масштабирования
                        float scaleX = barCode.Resolution.DpiX.Equals(barcode.HorizontalResolution) ? 1 : barCode.Resolution.DpiX / barcode.HorizontalResolution;
                        // Comparing first yields exactly 1 when the resolutions match, so no ratio
                        // is computed in that case.
                        float scaleY = barCode.Resolution.DpiY.Equals(barcode.VerticalResolution) ? 1 : barCode.Resolution.DpiY / barcode.VerticalResolution;

                        // Вычисляет размеры итого изображения и запуск его создания

                        // Отступ от границ изображения
                        int margin = (int)(barcodeGenerator.GetScale() * scaleX);
                        // Высота изображения
                        int attachHeight = (int)(barcode.Height * scaleY) + (margin * 2);
                        // Ширина изображения
                        int attachWidth = (int)(barcode.Width * scaleX) + (margin * 2);

                        // Example: scale 5, both factors 1 and a 100x50 barcode give margin 5 and
                        // a 110x60 bitmap, with the barcode drawn at (5, 5) at 100x50. The factors
                        // differ from 1 only when the builder's DPI differs from the loaded
                        // image's; 300 against 150 gives 2, which doubles both margin and size.
                        // The margin uses the horizontal factor on all four sides.
                        using (Bitmap changedImage = new Bitmap(attachWidth, attachHeight))
                        {
                            // Прорисовка баркода
                            using (Graphics graphics = Graphics.FromImage(changedImage))
                            {
                                // Clearing with the builder's background colour fills the margin
                                // so it matches the barcode's own background.
                                graphics.Clear(barCode.BackColor);
                                graphics.DrawImage(barcode, margin, margin, attachWidth - (margin * 2), attachHeight - (margin * 2));
                                graphics.Save();
                            }
                            // Новый поток изображения
                            stream.Dispose();
                            // The original stream is released and replaced, so the logo step and
                            // the caller see only the enlarged image.
                            stream = new MemoryStream();
                            changedImage.Save(stream, ImageFormat.Png);
                        }
                    }
                }

                // Добавление логотипа в штрих-код
                if (barcodeGenerator.GetEncoder() != null && barcodeGenerator.GetEncoder().dmq())
                {
                    Stream logoStream = barcodeGenerator.GetEncoder().__nc26562cc4f29ed16d728661f(options);
                    // The logo is drawn only when the call on the encoder returns a stream; a null
                    // stream leaves the barcode unchanged.
                    if (logoStream != null && stream != null)
                    {
                        // Загрузить в памяти
                        using (Image imgSig = Image.FromStream(stream))
                        {
                            using (Image logoSig = Image.FromStream(logoStream))
                            {
                                using (Graphics graphics = Graphics.FromImage(imgSig))
                                {
                                    // The logo is a centred square whose side is 12 percent of the
                                    // larger image dimension. Example: a 200x100 image gives
                                    // max(24, 12) = 24, which makes a 24x24 square at (88, 38) and
                                    // a 30x30 background area at (85, 35), padded by 3 pixels on
                                    // each side.
                                    double logoMaxWidth = imgSig.Width * .12;
                                    double logoMaxHeight = imgSig.Height * .12;
                                    // Для сохранения пропорции изображения и к размеру логотипа
                                    double palceSize = Math.Max(logoMaxWidth, logoMaxHeight);

                                    // Прямоугольник с позиционированнием в центре изображения штрих-кода
                                    Rectangle logoRectangle = new Rectangle((int)((imgSig.Width - palceSize) / 2), (int)((imgSig.Height - palceSize) / 2), (int)palceSize, (int)palceSize);
                                    // Зона, занимаемая логотипом
                                    Rectangle logoAreaRectangle = new Rectangle(logoRectangle.X - 3, logoRectangle.Y - 3, logoRectangle.Width + 6, logoRectangle.Height + 6);

                                    // Создание непрозрачного фона
                                    Brush brush = new SolidBrush(barCode.BackColor);
                                    // Заливка фона
                                    graphics.FillRectangle(brush, logoAreaRectangle);
                                    // Добавление логотипа
                                    graphics.DrawImage(logoSig, logoRectangle);

                                    graphics.Save();
                                }
                            }
                            // Новый поток
                            stream.Dispose();
                            // As in the margin pass, the stream is replaced by a new PNG that
                            // holds the barcode with the logo.
                            stream = new MemoryStream();
                            imgSig.Save(stream, ImageFormat.Png);
                        }
                    }
                }
            }
        }

        return stream;
    }

    /// <summary>
    /// Получение генератора
    /// </summary>
    private BarcodeSettings GetGenerator(SignOptions signaturePlaceholder)
    {
        BarcodeSettings result = null;

        // Barcode options are tried before QR-code options, so a type matching both uses
        // BuildBarcode; any other type, or null, yields null.
        BarcodeSignOptions barcodeField = signaturePlaceholder as BarcodeSignOptions;
        if (barcodeField != null)
        {
            result = barcodeField.BuildBarcode();
        }
        else
        {
            QRCodeSignOptions qrField = signaturePlaceholder as QRCodeSignOptions;
            if (qrField != null)
            {
                result = qrField.BuildBarcodeImage();
            }
        }

        return result;
    }

    #endregion
}
