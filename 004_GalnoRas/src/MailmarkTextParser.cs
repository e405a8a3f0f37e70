/*
 * Turns text into a Mailmark 2D signature object using the barcode library's complex codetext
 * reader. Any exception is logged as a warning on the settings, and the result is then null.
 */
using System;

internal sealed class MailmarkTextParser : TypeCache<MailmarkTextParser>, ISignatureLoader
{
    public object Load(GalnoRas.Signature.SignatureSettings settings, string text)
    {
      object result = null;
      try
      {
        Aspose.BarCode.ComplexBarcode.Mailmark2DCodetext codetext = Aspose.BarCode.ComplexBarcode.ComplexCodetextReader.TryDecodeMailmark2D(text);
        // A null decode result also gives null, without any warning.
        if (codetext != null)
        {
          result = new GalnoRas.Signature.Domain.Extensions.Mailmark2D(codetext);
        }
      }
      catch (Exception ex)
      {
        settings.LogWarningException("Error parsing complex MailMark 2D text", ex);
      }
      return result;
    }
}
