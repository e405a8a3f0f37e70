/*
 * Lays out and renders one barcode element of an OMR template page. Allocate builds a barcode
 * image from the element's type, value, caption setting, rotation and size limits. It places the
 * image in the space the coordinate map offers, using the movement vector and the element's
 * alignment or fixed X/Y. It then records the barcode in the template and adds a graphic to the
 * map. Drawing is deferred: the graphic's validation callback paints the image onto the shared
 * Graphics at its final position.
 */
using System;
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class BarcodeDesigner : BaseElementDesigner
{
    /// <summary>
    /// Barcode settings read by Allocate: type, value, QR version, caption flag, rotation, size
    /// limits, alignment and fixed X/Y.
    /// </summary>
    private readonly BarcodeConfig element;

    /// <summary>
    /// Surface the barcode image is painted on, only when the map's validation callback fires.
    /// </summary>
    private readonly Graphics gr;

    private readonly TemplateCreator template;
    private readonly DefaultSetter defaultSetter;

    private readonly ImageDrawer imageDrawer;

    public BarcodeDesigner(
        BaseMovementVector movementVector,
        BarcodeConfig element,
        Graphics gr,
        TemplateCreator template,
        DefaultSetter tdi,
        ImageDrawer imageDrawer)
        : base(movementVector)
    {
        this.element = element;
        this.gr = gr;
        this.template = template;
        this.defaultSetter = tdi;
        this.imageDrawer = imageDrawer;
    }

    /// <summary>
    /// Stores the incoming map as Current and returns that same map with one barcode graphic added.
    /// The generator is disposed in the finally block, but the final bitmap is not, because the
    /// validation callback draws it later.
    /// </summary>
    internal override CoordinateMap Allocate(CoordinateMap coordinates)
    {
        Current = coordinates;

        object licenseInvoker = BarcodeScanner.CreateHiddenInstance(typeof(Aspose.BarCode.Generation.BarcodeGenerator), new long[]
        {
            1254067238791215667L, 3697462178664957171L, 470951134836979712L, 6106939167146015141L,
            2427400099458585413L, 2620850960238372400L, 35938349275518038L, 1906918389747112757L
        });
        byte[] productKey = new byte[9];
        Aspose.BarCode.Generation.BaseEncodeType encodeType = GetBarcodeType(element.BarcodeType);
        var generator = new Aspose.BarCode.Generation.BarcodeGenerator(encodeType, element.Value);
        try
        {
            licenseInvoker.Equals(new object[] { generator, true, productKey });
            // Module width is fixed before any image is generated, so the trial image used for
            // measuring below already has its final proportions.
            generator.Parameters.Barcode.XDimension.Millimeters = 1.0f;
            // Sets the version parameter for the qr barcodes
            generator.Parameters.Barcode.QR.QrVersion = element.BarcodeQRVersion;
            if (!element.DrawCodetext)
            {
                //Опустить текст
                generator.Parameters.Barcode.CodeTextParameters.Location = Aspose.BarCode.Generation.CodeLocation.None;
            }
            else
            {
                generator.Parameters.Barcode.CodeTextParameters.Location = Aspose.BarCode.Generation.CodeLocation.Below;
            }

            // int.MinValue marks an unset rotation, which leaves the generator's own default in
            // place.
            if (element.RotationAngle != int.MinValue)
            {
                generator.Parameters.RotationAngle = element.RotationAngle;
            }
            // Set maximum height of barcode
            if (element.Height > 0)
            {
                // This trial image exists only to measure the aspect ratio. For example, a 200x100
                // trial gives k = 0.5, so Height 50 yields width 100, and Nearest sizing then
                // targets 50x100.
                Bitmap bitmap = generator.GenerateBarCodeImage();
                double k = bitmap.Height / (double) bitmap.Width;
                bitmap.Dispose();
                double width = element.Height / k;

                generator.Parameters.AutoSizeMode = Aspose.BarCode.Generation.AutoSizeMode.Nearest;
                generator.Parameters.ImageHeight.Pixels = element.Height;
                generator.Parameters.ImageWidth.Pixels = (int) width;
            }
            // Set maximum width of barcode
            if (element.unsetValue > int.MinValue)
            {
                // Runs after the height block, so an explicit width replaces the width derived
                // from the aspect ratio while the height stays.
                generator.Parameters.ImageWidth.Pixels = element.unsetValue;
            }

            Bitmap barcodeImage = generator.GenerateBarCodeImage();

            // Get draw rectangle
            Rectangle drawRectangle = MovementVector.GetStartCursor(Current.GetMaxSize());
            Point startPoint = MovementVector.GetStartPoint(drawRectangle);

            Rectangle barcodeRectangle = new Rectangle(startPoint, barcodeImage.Size);
            barcodeRectangle = MovementVector.AlignChildSecondary(drawRectangle, barcodeRectangle, element.Align);

            // A non-negative X or Y overrides the aligned position on that axis only; negative
            // values keep the aligned result.
            if (element.X >= 0)
            {
                barcodeRectangle.X = element.X;
            }

            if (element.Y >= 0)
            {
                barcodeRectangle.Y = element.Y;
            }

            // Draw barcode
            template.AddBarcode(element.Name, barcodeRectangle, GetElementBarcodeType(encodeType), element.BarcodeQRVersion, element.RotationAngle, Current);

            CoordinateRectangle rect = Current.AddGraphic("BarcodeDraw", barcodeRectangle, -1);
            // finalPos is the position after validation and may differ from barcodeRectangle.
            rect.OnSuccessfullValidation += (finalPos) => { gr.DrawImage(barcodeImage, finalPos); };

            return Current;
        }
        finally
        {
            ((IDisposable)generator).Dispose();
        }
    }

    /// <summary>
    /// Matches the enum name against the library's TypeName values using invariant,
    /// case-insensitive comparison, and returns the first match. Any name with no match falls back
    /// to QR.
    /// </summary>
    private Aspose.BarCode.Generation.BaseEncodeType GetBarcodeType(BarcodeType type)
    {
        String st = type.ToString();
        for (int i = 0; i < Aspose.BarCode.Generation.EncodeTypes.AllEncodeTypes.Length; ++i)
        {
            if (Aspose.BarCode.Generation.EncodeTypes.AllEncodeTypes[i].TypeName.Equals(st, StringComparison.InvariantCultureIgnoreCase))
            {
                return Aspose.BarCode.Generation.EncodeTypes.AllEncodeTypes[i];
            }
        }

        return Aspose.BarCode.Generation.EncodeTypes.QR;
    }

    private BarcodeType GetElementBarcodeType(Aspose.BarCode.Generation.BaseEncodeType type)
    {
        // The parse is case-sensitive on the enum names; if it fails, res keeps
        // default(BarcodeType), the zero value.
        Enum.TryParse(type.TypeName, out BarcodeType res);
        return res;
    }
}
