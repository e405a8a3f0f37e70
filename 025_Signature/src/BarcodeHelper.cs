/*
 * Wraps the barcode reader to verify, read and search the codes found in a stream. VerifyBarcode
 * and VerifyQRCode reduce their options to one decode type and hand off to VerifyStream, which
 * reads codes until MatchText accepts one. ScanBarcodes instead builds one signature per accepted
 * code through a caller-supplied SearchInvoker. Reader errors inside each loop go to
 * SignatureErrors.ThrowException, and the reader is closed in a finally block before disposal.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.IO;

using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

#endregion

internal static class BarcodeHelper
{
  /// <summary>
  /// Builds a signature from the reader while it sits on the current code, so it is called inside
  /// the read loop.
  /// </summary>
  internal delegate BaseSignature SearchInvoker(BarCodeReader barCodeReader, SearchOptions searchOptions);

  #region Methods

  internal static bool VerifyBarcode(System.IO.Stream a, VerifyBarcodeOptions b)
  {
    // A missing encode type becomes DecodeType.None, which VerifyStream widens to all supported
    // types. Barcode verification passes no decryption.
    BaseDecodeType decodeType = b.EncodeType != null ? b.EncodeType.GetDecodeType() : DecodeType.None;
    return VerifyStream(b.Text, a, decodeType, b.MatchType, (GalnoRas.Signature.Domain.Extensions.IDataEncryption) null);
  }

  internal static bool VerifyQRCode(System.IO.Stream a, VerifyQRCodeOptions b)
  {
    BaseDecodeType decodeType = b.EncodeType != null ? b.EncodeType.GetDecodeType() : DecodeType.None;
    // Unlike VerifyBarcode, the options' DataEncryption decodes each code text before matching.
    return VerifyStream(b.Text, a, decodeType, b.MatchType, b.DataEncryption);
  }

  internal static string ReadFirstCode(System.IO.Stream a, BaseDecodeType b)
  {
    string str = string.Empty;
    using (BarCodeReader barCodeReader = new BarCodeReader(a, b))
    {
      try
      {
        try
        {
          // Stops at the first non-empty text. If no code has text, the last value read is
          // returned, which is empty or null, or string.Empty when nothing was read.
          while (barCodeReader.Read())
          {
            str = barCodeReader.GetCodeText();
            if (!string.IsNullOrEmpty(str))
              break;
          }
        }
        catch (Exception ex)
        {
          SignatureErrors.ThrowException(ex);
        }
      }
      finally
      {
        barCodeReader.Close();
      }
    }
    return str;
  }

  internal static bool VerifyStream(string a, System.IO.Stream b, BaseDecodeType c, GalnoRas.Signature.Domain.TextMatchType d, GalnoRas.Signature.Domain.Extensions.IDataEncryption e)
  {
    bool data = false;
    BaseDecodeType[] decodeTypes;
    // None means no type was chosen, so every supported type is tried. Otherwise only the given
    // type is used.
    if (c.Equals(DecodeType.None))
      decodeTypes = DecodeType.AllSupportedTypesArray;
    else
      decodeTypes = new BaseDecodeType[1] { c };
    using (BarCodeReader barCodeReader = new BarCodeReader(b, decodeTypes))
    {
      try
      {
        try
        {
          while (barCodeReader.Read())
          {
            string result = barCodeReader.GetCodeText();
            // Codes are skipped rather than matched when either text is empty, so an empty
            // expected text never verifies.
            if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(a))
            {
              data = MatchText(result, a, d, e);
              if (data)
                break;
            }
          }
        }
        catch (Exception ex)
        {
          SignatureErrors.ThrowException(ex);
        }
      }
      finally
      {
        barCodeReader.Close();
      }
    }
    return data;
  }

  internal static bool MatchText(string a, string b, GalnoRas.Signature.Domain.TextMatchType c, GalnoRas.Signature.Domain.Extensions.IDataEncryption d)
  {
    // Decoding runs before the comparison, so the expected text is compared with the decoded
    // value. Equals and Contains are ordinal, while StartsWith and EndsWith use the current
    // culture.
    bool flag = false;
    string str = a;
    if (d != null)
      str = d.Decode(str);
    switch (c)
    {
      case GalnoRas.Signature.Domain.TextMatchType.Exact:
        flag = str.Equals(b);
        break;
      case GalnoRas.Signature.Domain.TextMatchType.StartsWith:
        flag = str.StartsWith(b);
        break;
      case GalnoRas.Signature.Domain.TextMatchType.EndsWith:
        flag = str.EndsWith(b);
        break;
      case GalnoRas.Signature.Domain.TextMatchType.Contains:
        flag = str.Contains(b);
        break;
      default:
        flag = false;
        break;
    }
    return flag;
  }

  internal static BarcodeType GetBarcodeType(BarCodeReader a)
  {
    // Falls back to Code128 when no known type matches both the index and the name of the code the
    // reader is on.
    BarcodeType barcodeType = BarcodeTypes.Code128;
    SingleDecodeType codeType = a.GetCodeType();
    foreach (BarcodeType allType in BarcodeTypes.AllTypes)
    {
      if (allType.GetDecodeType().TypeIndex == codeType.TypeIndex && allType.GetDecodeType().TypeName == codeType.TypeName)
      {
        barcodeType = allType;
        break;
      }
    }
    return barcodeType;
  }

  internal static QRCodeType GetQRCodeType(BarCodeReader a)
  {
    // Falls back to QR when no known QR type matches.
    QRCodeType qrcodeType = QRCodeTypes.QR;
    SingleDecodeType codeType = a.GetCodeType();
    foreach (QRCodeType allType in QRCodeTypes.AllTypes)
    {
      if (allType.GetDecodeType().TypeIndex == codeType.TypeIndex && allType.GetDecodeType().TypeName == codeType.TypeName)
      {
        qrcodeType = allType;
        break;
      }
    }
    return qrcodeType;
  }

  internal static List<BaseSignature> ScanBarcodes(SearchSettings a, SearchInvoker b)
  {
    List<BaseSignature> baseSignatureList = new List<BaseSignature>();
    using (BarCodeReader barCodeReader = new BarCodeReader(a.InputStream(), a.DecodeTypes()))
    {
      try
      {
        try
        {
          while (barCodeReader.Read())
          {
            string result = barCodeReader.GetCodeText();
            bool data = !string.IsNullOrEmpty(result);
            // With no search text, every non-empty code is accepted. Otherwise the text must pass
            // MatchText.
            if (data && !string.IsNullOrEmpty(a.SearchText()))
              data = MatchText(result, a.SearchText(), a.TextMatchType(), a.DataEncryption());
            if (data)
            {
              BaseSignature baseSignature = b(barCodeReader, a.SearchOptions());
              baseSignatureList.Add(baseSignature);
            }
          }
        }
        catch (Exception ex)
        {
          SignatureErrors.ThrowException(ex);
        }
      }
      finally
      {
        barCodeReader.Close();
      }
    }
    return baseSignatureList;
  }

  internal static BaseDecodeType[] ToDecodeTypes(BarcodeType a)
  {
    // A null type, or one without a decode type, means all supported types are searched.
    BaseDecodeType[] baseDecodeTypeArray = new BaseDecodeType[1] { DecodeType.AllSupportedTypes };
    if (a != null && a.GetDecodeType() != null)
      baseDecodeTypeArray = new BaseDecodeType[1] { a.GetDecodeType() };
    return baseDecodeTypeArray;
  }

  internal static BaseDecodeType[] ToQRDecodeTypes(QRCodeType a)
  {
    BaseDecodeType[] baseDecodeTypeArray = new BaseDecodeType[1] { DecodeType.AllSupportedTypes };
    if (a != null && a.GetDecodeType() != null)
      baseDecodeTypeArray = new BaseDecodeType[1] { a.GetDecodeType() };
    return baseDecodeTypeArray;
  }
  #endregion
}
