/*
 * Matches stored barcode metadata against a barcode signature, and builds barcode signatures from
 * that metadata. IsMatch first requires both objects to be barcode types. It then requires the
 * base checks, the barcode type name and the text to agree, stopping at the first mismatch.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class BarcodeSignatureMatcher : SignatureMatcher
{
    internal override bool IsMatch(SignatureMetaInfo metaInfo, BaseSignature signature)
    {
        BarcodeSignature barcodeSignature = signature as BarcodeSignature;
        BarcodeSignatureMetaInfo barcodeSignatureMetaInfo = metaInfo as BarcodeSignatureMetaInfo;
        bool flag = barcodeSignature != null && barcodeSignatureMetaInfo != null;
        if (flag)
        {
            flag = base.IsMatch(metaInfo, signature);
            if (flag)
            {
                // The metadata stores the barcode type as a string, which is compared exactly with
                // the encode type's TypeName.
                flag = barcodeSignatureMetaInfo.BarcodeType == barcodeSignature.EncodeType.TypeName;
            }
            if (flag)
            {
                flag = barcodeSignatureMetaInfo.Text == barcodeSignature.Text;
            }
        }
        return flag;
    }

    internal override BaseSignature CreateSignature(SignatureMetaInfo metaInfo)
    {
        // A metaInfo of another type makes this cast null, and reading PageNumber below then
        // throws.
        BarcodeSignatureMetaInfo barcodeSignatureMetaInfo = metaInfo as BarcodeSignatureMetaInfo;
        BarcodeSignature barcodeSignature = new BarcodeSignature();
        barcodeSignature.SetPageNumber(barcodeSignatureMetaInfo.PageNumber);
        barcodeSignature.SetSignatureId(barcodeSignatureMetaInfo.GUID);
        barcodeSignature.IsSignature = barcodeSignatureMetaInfo.IsSignature;
        barcodeSignature.SetDeleted(barcodeSignatureMetaInfo.Deleted);
        barcodeSignature.Top = barcodeSignatureMetaInfo.Top;
        barcodeSignature.Left = barcodeSignatureMetaInfo.Left;
        barcodeSignature.Width = barcodeSignatureMetaInfo.Width;
        barcodeSignature.Height = barcodeSignatureMetaInfo.Height;
        // Row becomes the sequence and Col becomes the priority.
        barcodeSignature.SetSequence(barcodeSignatureMetaInfo.Row);
        barcodeSignature.SetPriority(barcodeSignatureMetaInfo.Col);
        barcodeSignature.CreatedOn = barcodeSignatureMetaInfo.CreatedOn;
        barcodeSignature.ModifiedOn = barcodeSignatureMetaInfo.ModifiedOn;
        barcodeSignature.ApplyMetaInfo(barcodeSignatureMetaInfo);
        return barcodeSignature;
    }
}
