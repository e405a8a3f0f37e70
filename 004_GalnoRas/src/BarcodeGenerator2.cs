/// <summary>
/// Renders a barcode image from field parameters by driving an Aspose.BarCode generator. The code
/// type, text and colours are set first, then each optional string setting overrides a default only
/// when it is non-empty. Scale sizes the module width, and it also sizes the bar height when a
/// height is given. Any exception during these steps becomes an image showing the error message, so
/// callers get an image back instead of a throw.
/// </summary>
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class BarcodeGenerator2 : ZenbeMex.Fields.IBarcodeGenerator {
    public System.Drawing.Image GetBarcodeImage(ZenbeMex.Fields.BarcodeParameters parameters) {
        System.Drawing.Image image;
        try {
            Aspose.BarCode.Generation.BarcodeGenerator generator = LoaderFactory2.CreateBarcodeGenerator(BarcodeConverter.ToEncodeType(parameters.BarcodeType));
            generator.CodeText = parameters.BarcodeValue;
            generator.Parameters.Barcode.BarColor = BarcodeConverter.ToColor(parameters.ForegroundColor, generator.Parameters.Barcode.BarColor);
            generator.Parameters.BackColor = BarcodeConverter.ToColor(parameters.BackgroundColor, generator.Parameters.BackColor);
            if (parameters.DisplayText) {
                generator.Parameters.Barcode.CodeTextParameters.Location = Aspose.BarCode.Generation.CodeLocation.Below;
            } else {
                generator.Parameters.Barcode.CodeTextParameters.Location = Aspose.BarCode.Generation.CodeLocation.None;
            }
            // Error level H is set first so QR codes keep it when no level is given; the converter
            // also receives the current level as its fallback.
            generator.Parameters.Barcode.QR.QrErrorLevel = Aspose.BarCode.Generation.QRErrorLevel.LevelH;
            if (!string.IsNullOrEmpty(parameters.ErrorCorrectionLevel)) {
                generator.Parameters.Barcode.QR.QrErrorLevel = BarcodeConverter.ToQrErrorLevel(parameters.ErrorCorrectionLevel, generator.Parameters.Barcode.QR.QrErrorLevel);
            }
            if (!string.IsNullOrEmpty(parameters.SymbolRotation)) {
                generator.Parameters.RotationAngle = BarcodeConverter.ToRotationAngle(parameters.SymbolRotation, generator.Parameters.RotationAngle);
            }
            double scale = 1d;
            if (!string.IsNullOrEmpty(parameters.ScalingFactor)) {
                scale = BarcodeConverter.ToScalingFactor(parameters.ScalingFactor, scale);
            }
            // This compares identity with the shared QR encode-type object. QR modules start at 4
            // pixels per unit of scale: a scale of 1.5 gives Round(6) = 6, while a non-QR code
            // gives Round(1.5) = 2. A scale of 0.1 rounds to 0, and Max then lifts the width to 1.
            if (object.ReferenceEquals(generator.BarcodeType, Aspose.BarCode.Generation.EncodeTypes.QR)) {
                generator.Parameters.Barcode.XDimension.Pixels = (float)System.Math.Max(1d, System.Math.Round(4d * scale));
            } else {
                generator.Parameters.Barcode.XDimension.Pixels = (float)System.Math.Max(1d, System.Math.Round(scale));
            }
            if (!string.IsNullOrEmpty(parameters.SymbolHeight)) {
                // The parsed height is multiplied by scale, rounded, and kept at 5 pixels or more.
                // For example, a height of 50 at scale 1.5 becomes 75, and a height of 2 at scale
                // 1 becomes 5.
                generator.Parameters.Barcode.BarHeight.Pixels = (float)System.Math.Max(5d, System.Math.Round(BarcodeConverter.ToSymbolHeight(parameters.SymbolHeight, generator.Parameters.Barcode.BarHeight.Pixels) * scale));
            }
            if (!string.IsNullOrEmpty(parameters.PosCodeStyle)) {
                BarcodeConverter.ApplyPosCodeStyle(generator, parameters.PosCodeStyle, parameters.BarcodeValue);
            }
            image = BarcodeConverter.ToImage(generator.GenerateBarCodeImage());
        } catch (System.Exception ex) {
            image = BarcodeConverter.CreateErrorImage(BarcodeConverter.GetErrorMessage(ex));
        }
        return image;
    }
    /// <summary>
    /// The legacy image path is not offered and always throws NotSupportedException.
    /// </summary>
    public System.Drawing.Image GetOldBarcodeImage(ZenbeMex.Fields.BarcodeParameters parameters) {
        throw new System.NotSupportedException();
    }
}
