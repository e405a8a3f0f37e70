/*
 * Holds the options for verifying QR code signatures. Reset requires a non-empty Text and rejects
 * an encode type that maps to DecodeType.None. ImportSignature turns each visible result into a
 * QrCodeSignature and adds it to the signature list. The text-only constructor leaves EncodeType
 * unassigned, so it stays null.
 */
using System;
using System.Runtime.InteropServices;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Options
{
    [ComVisible(false)]
    public class QrCodeVerifyOptions : TextVerifyOptions
    {
        public QrCodeVerifyOptions() : base(SignatureType.QrCode)
        {
            Text = string.Empty;
            EncodeType = null;
        }

        public QrCodeVerifyOptions(string text) : base(SignatureType.QrCode)
        {
            Text = text;
        }

        public QrCodeVerifyOptions(string text, QrCodeType encodeType) : base(SignatureType.QrCode)
        {
            Text = text;
            EncodeType = encodeType;
        }
        
        public QrCodeType EncodeType { get; set; }
        public IDataEncryption DataEncryption { get; set; }

        internal override void Reset()
        {
            base.Reset();

            if (string.IsNullOrEmpty(Text))
            {
                ErrorReporter2.ThrowArgumentException(GetSettings(), "GALNORAS.SIGNATURE.QRCODE.VERIFICATION.NOTEXT", Array.Empty<object>());
            }

            // A null EncodeType passes this check; only an explicit type with no decode type is
            // rejected.
            if (EncodeType != null && EncodeType.GetDecodeType() == DecodeType.None)
            {
                ErrorReporter2.ThrowArgumentException(GetSettings(), "GALNORAS.SIGNATURE.QRCODE.VERIFICATION.NOENCODING", Array.Empty<object>());
            }
        }

        internal override void ImportSignature(SignatureSettings2 result)
        {
            // Null results and results that are not visible are skipped without error.
            if (result?.Visible() == true)
            {
                // When no encode type was given, the imported signature is labelled as plain QR.
                var qrCodeResult = new QrCodeSignature((EncodeType ?? QrCodeTypes.QR), result.Text());
                qrCodeResult.SetPageNumber(result.Rotation());
                result.CopyBoundsTo(qrCodeResult);
                GetSignatures().Add(qrCodeResult);
            }
        }
    }
}
