/*
 * Checks and searches images for barcodes and QR codes with the Aspose.BarCode reader. The Verify
 * methods turn their option objects into a decode type and pass it to MatchBarcodeImage. A missing
 * type becomes DecodeType.None, which widens the read to every supported type. MatchBarcodeImage
 * returns the first barcode whose text passes the match rule, together with its bounds.
 * SearchBarcodes builds one signature for each matching barcode through the context's Mode
 * callback. MatchText is the shared comparison and can first decode the barcode text with an
 * IDataEncryption; exceptions raised while reading are logged as warnings and give an empty or
 * default result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

internal static class BarcodeVerifier2
{
    /// <summary>
    /// Shape of a signature factory: it receives a search context and returns the signature built
    /// from it.
    /// </summary>
    internal delegate BaseSignature SearchHandler(SearchContext3 context);

    #region Read barcode

    /// <summary>
    /// Plain barcodes get no data encryption, unlike VerifyQrCode.
    /// </summary>
    internal static SignatureSettings2 VerifyBarcode(Stream stream, BarcodeVerifyOptions options)
    {
        // A null EncodeType maps to DecodeType.None, which MatchBarcodeImage widens to all
        // supported types.
        var encodeType = options.EncodeType != null
                ? options.EncodeType.GetDecodeType()
                : DecodeType.None;

        return MatchBarcodeImage(options.Text, stream, encodeType, options.MatchType, null);
    }

    /// <summary>
    /// Maps the recognised CodeType back to a BarcodeType entry. An entry matches only when both
    /// TypeIndex and TypeName are equal, and the first such entry wins. Code128 is returned when
    /// CodeType is null or no entry matches.
    /// </summary>
    internal static BarcodeType GetBarcodeType(BarCodeResult result)
    {
        var encodeType = BarcodeTypes.Code128;

        var originEncodeType = result.CodeType;
        if (originEncodeType != null)
        {
            foreach (BarcodeType type in BarcodeTypes.AllTypes)
            {
                if (type.GetDecodeType().TypeIndex == originEncodeType.TypeIndex &&
                    type.GetDecodeType().TypeName == originEncodeType.TypeName)
                {
                    encodeType = type;
                    break;
                }
            }
        }

        return encodeType;
    }

    internal static SignatureSettings2 VerifyQrCode(Stream stream, QrCodeVerifyOptions options)
    {
        var encodeType = options.EncodeType != null ? options.EncodeType.GetDecodeType() : DecodeType.None;

        return MatchBarcodeImage(options.Text, stream, encodeType, options.MatchType, options.DataEncryption);
    }

    /// <summary>
    /// Same lookup over QrCodeTypes; the fallback is QR when CodeType is null or nothing matches.
    /// </summary>
    internal static QrCodeType GetQrCodeType(BarCodeResult result)
    {
        var encodeType = QrCodeTypes.QR;

        var originEncodeType = result.CodeType;
        if (originEncodeType != null)
        {
            foreach (QrCodeType type in QrCodeTypes.AllTypes)
            {
                if (type.GetDecodeType().TypeIndex == originEncodeType.TypeIndex &&
                    type.GetDecodeType().TypeName == originEncodeType.TypeName)
                {
                    encodeType = type;
                    break;
                }
            }
        }

        return encodeType;
    }

    /// <summary>
    /// The options are tried first as BarcodeVerifyOptions, then as QrCodeVerifyOptions, and only
    /// the QR branch takes DataEncryption. Any other options type reads with all supported types
    /// and no decryption.
    /// </summary>
    internal static SignatureSettings2 VerifyText(Stream stream, TextVerifyOptions options)
    {
        BaseDecodeType encodeType = DecodeType.None;
        IDataEncryption dataEncryption = null;
        var barcodeOptions = options as BarcodeVerifyOptions;

        if (barcodeOptions != null)
            encodeType = barcodeOptions.EncodeType != null
                             ? barcodeOptions.EncodeType.GetDecodeType()
                             : DecodeType.None;
        else

        {
            var qrCodeOptions = options as QrCodeVerifyOptions;
            if (qrCodeOptions != null)
            {
                encodeType = qrCodeOptions.EncodeType != null
                                 ? qrCodeOptions.EncodeType.GetDecodeType()
                                 : DecodeType.None;
                dataEncryption = qrCodeOptions.DataEncryption;
            }
        }

        return MatchBarcodeImage(options.Text, stream, encodeType, options.MatchType, dataEncryption);
    }

    #endregion

    #region Search barcode

    /// <summary>
    /// Returns an empty string when reading throws; the exception is logged, not rethrown.
    /// </summary>
    internal static string ReadBarcodeText(Stream stream, BaseDecodeType decodeType)
    {
        var qrText = string.Empty;

        using (var reader = BarCodeReaderFactory.CreateReader(stream, decodeType))
        {
            try
            {
                var text = BarcodeHelper.ReadBarcodeText(reader, true);

                qrText = text;
            }
            catch (Exception exception)
            {
                ErrorReporter2.Warning(exception, "Barcode read error");
            }
        }

        return qrText;
    }


    /// <summary>
    /// Returns fresh settings when nothing is read, or when barcodeText is empty, because then
    /// nothing is compared. Otherwise each barcode with text replaces the result with its MatchText
    /// outcome. If none matches, the caller gets the last compared barcode's settings with Visible
    /// false.
    /// </summary>
    internal static SignatureSettings2 MatchBarcodeImage(string barcodeText, Stream stream, BaseDecodeType decodeType,
                                             TextMatchType matchType, IDataEncryption dataEncryption)
    {
        var verificationResult = new SignatureSettings2();

        BaseDecodeType[] types;
        // No type given, so the reader tries every supported type.
        if (decodeType.Equals(DecodeType.None))
        {
            BaseDecodeType[] allSupportedTypesArray = DecodeType.AllSupportedTypesArray;
            types = allSupportedTypesArray;
        }
        else
        {
            types = new BaseDecodeType[] { decodeType };
        }

        using (var reader = BarCodeReaderFactory.CreateReader(stream, types))
        {
            try
            {
                var barcodes = reader.ReadBarCodes();

                if (barcodes == null || barcodes.Length == 0)
                {
                    return verificationResult;
                }

                foreach (var barcode in barcodes)
                {
                    var codeText = BarcodeHelper.GetResultText(barcode);
                    if (!string.IsNullOrEmpty(codeText) && !string.IsNullOrEmpty(barcodeText))
                    {
                        verificationResult = MatchText(codeText, barcodeText, matchType, dataEncryption);

                        // Stops at the first match and copies that barcode's region into the
                        // result bounds.
                        if (verificationResult.Visible)
                        {
                            verificationResult.Text = codeText;
                            verificationResult.SetBoundsFromBarCode(barcode);
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ErrorReporter2.Warning(exception, "Barcode validation error");
            }
        }

        return verificationResult;
    }

    /// <summary>
    /// Yields one signature per decoded barcode that passes three checks in order. The barcode must
    /// have non-empty text, and its type must belong to the requested signature family. If search
    /// text is set, the text must also match it; empty search text accepts any barcode of the right
    /// family.
    /// </summary>
    internal static List<BaseSignature> SearchBarcodes(SearchContext3 loader)
    {
        var signatures = new List<BaseSignature>();
        var barcode = loader.SearchFilter;
        // Rewinds a seekable stream, because an earlier read may have left its position at the
        // end.
        if (barcode.GetStream().CanSeek)
        {
            barcode.GetStream().Seek(0, SeekOrigin.Begin);
        }

        using (var reader = BarCodeReaderFactory.CreateReader(barcode.GetStream(), barcode.GetDecodeTypes()))
        {
            try
            {
                var barcodes = reader.ReadBarCodes();
                if (barcodes == null || barcodes.Length == 0)
                {
                    return signatures;
                }

                foreach (var decodedBarcode in barcodes)
                {
                    var codeText = BarcodeHelper.GetResultText(decodedBarcode);

                    var equal = !string.IsNullOrEmpty(codeText);

                    equal = equal && IsSignatureTypeMatch(decodedBarcode, barcode);

                    if (equal && !string.IsNullOrEmpty(barcode.GetSearchText()))
                    {
                        equal = MatchText(codeText, barcode.GetSearchText(), barcode.GetTextMatchType(),
                                          barcode.GetEncryption()).Visible;
                    }

                    if (equal)
                    {
                        // Mode receives the context with Recognition already set to the current
                        // barcode.
                        loader.Recognition = decodedBarcode;
                        var signature = loader.Mode(loader);
                        signature.SetPageNumber(loader.ResultLimit);
                        signature.SetSearchOptions(loader.Options);
                        // Without a region, the bounds stay as Mode left them.
                        if (decodedBarcode != null &&
                            decodedBarcode.Region?.Rectangle != null)
                        {
                            var rectangle = decodedBarcode.Region.Rectangle;
                            signature.Top = rectangle.Top;
                            signature.Left = rectangle.Left;
                            signature.Height = rectangle.Height;
                            signature.Width = rectangle.Width;
                        }
                        signatures.Add(signature);
                    }
                }
            }
            catch (Exception exception)
            {
                ErrorReporter2.Warning(exception, "Barcode search error");
            }
        }

        return signatures;
    }

    /// <summary>
    /// Empty codeText never matches, and empty options.Text matches any code text. Otherwise
    /// MatchText decides, so options must not be null.
    /// </summary>
    internal static bool MatchSearchText(string codeText, TextSearchOptions options, TextMatchType textMatchType, IDataEncryption dataEncryption)
    {
        var result = false;

        if (string.IsNullOrEmpty(codeText))
        {
            return false;
        }

        if (string.IsNullOrEmpty(options.Text))
        {
            result = true;
        }
        else
        {
            result = MatchText(codeText, options.Text, textMatchType, dataEncryption).Visible;
        }

        return result;
    }

    /// <summary>
    /// Visible becomes true only when both texts are non-empty and the comparison succeeds. Equals
    /// and Contains compare ordinally, while StartsWith and EndsWith with a string argument use the
    /// current culture. Example: "ABC-123" checked against "ABC" is visible with StartsWith or
    /// Contains, but not with Exact.
    /// </summary>
    internal static SignatureSettings2 MatchText(string codeText, string verificationText, TextMatchType matchType, IDataEncryption dataEncryption)
    {
        var verificationResult = new SignatureSettings2
        {
            Text = codeText
        };

        if (!string.IsNullOrEmpty(codeText) &&
            !string.IsNullOrEmpty(verificationText))
        {
            var value = codeText;

            // If decoding throws, the raw barcode text is compared instead.
            if (dataEncryption != null)
            {
                try
                {
                    var decodedValue = dataEncryption.Decode(value);
                    value = decodedValue;
                }
                catch
                {
                    // ignored
                }
            }

            switch (matchType)
            {
                case TextMatchType.Exact:
                    verificationResult.Visible = value.Equals(verificationText);
                    break;
                case TextMatchType.StartsWith:
                    verificationResult.Visible = value.StartsWith(verificationText);
                    break;
                case TextMatchType.EndsWith:
                    verificationResult.Visible = value.EndsWith(verificationText);
                    break;
                case TextMatchType.Contains:
                    verificationResult.Visible = value.Contains(verificationText);
                    break;
                // An unknown match type never matches.
                default:
                    verificationResult.Visible = false;
                    break;
            }
        }

        return verificationResult;
    }

    /// <summary>
    /// Unlike MatchText, this defaults to true: an empty text on either side, or an unknown match
    /// type, counts as a match, and no decryption is applied. Example: "XY" against "" gives true
    /// for every match type.
    /// </summary>
    internal static bool IsTextMatch(string codeText, string barcodeText, TextMatchType matchType)
    {
        var result = true;

        if (!string.IsNullOrEmpty(codeText) &&
            !string.IsNullOrEmpty(barcodeText))
        {
            var value = codeText;

            switch (matchType)
            {
                case TextMatchType.Exact:
                    result = value.Equals(barcodeText);
                    break;
                case TextMatchType.StartsWith:
                    result = value.StartsWith(barcodeText);
                    break;
                case TextMatchType.EndsWith:
                    result = value.EndsWith(barcodeText);
                    break;
                case TextMatchType.Contains:
                    result = value.Contains(barcodeText);
                    break;
                default:
                    result = true;
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Compares only TypeName against the family list for the requested signature type. Signature
    /// types other than Barcode and QrCode give false.
    /// </summary>
    internal static bool IsSignatureTypeMatch(BarCodeResult barcode, SignatureSearchParameters loader)
    {
        var result = false;
        var codeType = barcode.CodeType;

        if (loader.GetSignatureType() == SignatureType.Barcode)
        {
            result = BarcodeTypes.ContainsTypeName(codeType.TypeName);
        }

        if (loader.GetSignatureType() == SignatureType.QrCode)
        {
            result = QrCodeTypes.ContainsTypeName(codeType.TypeName);
        }

        return result;
    }

    /// <summary>
    /// True when a read over all supported types yields non-empty text. Read errors are logged and
    /// give false.
    /// </summary>
    internal static bool HasBarcode(Stream stream)
    {
        var isBarcode = false;

        var useTypes = DecodeType.AllSupportedTypesArray;
        BaseDecodeType[] allSupportedTypesArray = useTypes;
  
        using (var reader = BarCodeReaderFactory.CreateReader(stream, allSupportedTypesArray))
        {
            try
            {
                isBarcode = !string.IsNullOrEmpty(BarcodeHelper.ReadBarcodeText(reader, true));
            }
            catch (Exception exception)
            {
                ErrorReporter2.Warning(exception, "Barcode image error");
            }
        }

        return isBarcode;
    }
    #endregion
}
