/*
 * Matches and builds QR-code signatures from stored QR-code meta info. IsMatch requires a
 * QrCodeSignature and then checks the base match, the QR code type name and the text, in that
 * order. CreateSignature copies the meta info's fields onto a new QrCodeSignature.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class QrCodeSignatureConverter : SignatureMatcher
{
    internal override bool IsMatch(SignatureMetaInfo metaInfo, BaseSignature signature)
    {
        QrCodeSignature qrSignature = signature as QrCodeSignature;
        QRCodeSignatureMetaInfo qrMetaInfo = metaInfo as QRCodeSignatureMetaInfo;

        var v = qrSignature != null;
        if (v)
        {
            v = base.IsMatch(metaInfo, signature);
            // Each later check runs only while v is still true, so the first failing check decides
            // the result.
            if (v) v = qrMetaInfo.QRCodeType == qrSignature.EncodeType.TypeName;
            if (v) v = qrMetaInfo.Text == qrSignature.Text;
        }

        return v;
    }

    internal override BaseSignature CreateSignature(SignatureMetaInfo metaInfo)
    {
        QRCodeSignatureMetaInfo info = metaInfo as QRCodeSignatureMetaInfo;

        var s =  new QrCodeSignature();
        s.SetPageNumber(new int?(info.PageNumber));
        s.SetSignatureId(info.GUID);
        s.IsSignature = info.IsSignature;
        s.SetDeleted(info.Deleted);
        s.Top = info.Top;
        s.Left = info.Left;
        s.Width = info.Width;
        s.Height = info.Height;
        // Row is stored through SetSequence and Col through SetPriority.
        s.SetSequence(info.Row);
        s.SetPriority(info.Col);
        s.CreatedOn = info.CreatedOn;
        s.ModifiedOn = info.ModifiedOn;
        s.CopyMetaInfo(info);
        return s;
    }
}
