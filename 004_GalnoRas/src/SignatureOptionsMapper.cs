/*
 * Maps signature options and resolves values shared by signing paths. CreateImageSignOptions
 * copies a DigitalSignOptions into a new ImageSignOptions. GetPassword chooses the password used
 * when saving from the load and save options, and the processor overload takes both option sets
 * from a SignedDocumentProcessor. GetSignatureTypeLabel turns a nullable signature type into
 * display text.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal static class SignatureOptionsMapper
{
  internal static ImageSignOptions CreateImageSignOptions(DigitalSignOptions options)
  {
    ImageSignOptions imageSignOptions = new ImageSignOptions();
    imageSignOptions.PageNumber = options.PageNumber;
    // Column, row, Left and Top are copied only when they are non-zero; for a zero value the new
    // object keeps its own default.
    if (options.GetColumn() != 0)
      imageSignOptions.SetColumn(options.GetColumn());
    if (options.GetRow() != 0)
      imageSignOptions.SetRow(options.GetRow());
    if (options.Left != 0)
      imageSignOptions.Left = options.Left;
    if (options.Top != 0)
      imageSignOptions.Top = options.Top;
    imageSignOptions.PageNumber = options.PageNumber;
    imageSignOptions.Appearance = options.Appearance;
    imageSignOptions.PagesSetup = options.PagesSetup;
    imageSignOptions.SetSignatureSettings(options.GetSignatureSettings());
    imageSignOptions.Width = options.Width;
    imageSignOptions.Height = options.Height;
    imageSignOptions.LocationMeasureType = options.LocationMeasureType;
    imageSignOptions.SizeMeasureType = options.SizeMeasureType;
    imageSignOptions.MarginMeasureType = options.MarginMeasureType;
    imageSignOptions.RotationAngle = options.RotationAngle;
    imageSignOptions.ImageFilePath = options.ImageFilePath;
    // ImageStream is assigned by reference, so both option objects hold the same stream object.
    imageSignOptions.ImageStream = options.ImageStream;
    imageSignOptions.HorizontalAlignment = options.HorizontalAlignment;
    imageSignOptions.VerticalAlignment = options.VerticalAlignment;
    // Margin and Border go through Clone; a null Margin becomes new Padding(), while a null Border
    // stays null.
    imageSignOptions.Margin = options.Margin != null ? (Padding) options.Margin.Clone() : new Padding();
    imageSignOptions.Transparency = options.Transparency;
    imageSignOptions.AllPages = options.AllPages;
    imageSignOptions.Border = options.Border != null ? (Border) options.Border.Clone() : null;
    return imageSignOptions;
  }

  internal static string GetPassword(LoadOptions loadOptions, SaveOptions saveOptions)
  {
    // A non-empty save password wins. Otherwise the load password is reused only when
    // UseOriginalPassword is set, else string.Empty is returned. Example: save password null,
    // UseOriginalPassword true and load password "x" give "x".
    return string.IsNullOrEmpty(saveOptions.Password) ? (!saveOptions.UseOriginalPassword ? string.Empty : loadOptions.Password) : saveOptions.Password;
  }

  internal static string GetPassword(SignedDocumentProcessor processor)
  {
    return SignatureOptionsMapper.GetPassword(processor.GetLoadOptions(), processor.GetSaveOptions());
  }

  internal static string GetSignatureTypeLabel(SignatureType? type)
  {
    // A null type gives the name of Unknown, and other values give their enum name; comparing null
    // with QrCode or FormField is false, so only those two values get the hyphenated labels.
    string str = !type.HasValue ? SignatureType.Unknown.ToString() : type.ToString();
    if (type == SignatureType.QrCode)
      str = "QR-Code";
    if (type == SignatureType.FormField)
      str = "Form-field";
    return str;
  }
}
