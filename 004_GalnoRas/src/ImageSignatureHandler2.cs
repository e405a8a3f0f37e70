/*
 * Matches and rebuilds image signatures from stored signature meta info. IsMatch defers to the
 * base matcher only when both arguments are image types. CreateSignature copies each stored field
 * onto a new ImageSignature and then applies the meta info as a whole.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

internal sealed class ImageSignatureHandler2 : SignatureMatcher
{
    internal override bool IsMatch(SignatureMetaInfo metaInfo, BaseSignature signature)
    {
        ImageSignature imageSignature = signature as ImageSignature;
        ImageSignatureMetaInfo imageSignatureMetaInfo = metaInfo as ImageSignatureMetaInfo;
        // Any other signature or meta-info type never matches, whatever the base matcher would
        // return.
        if (imageSignature != null && imageSignatureMetaInfo != null)
            return base.IsMatch((SignatureMetaInfo)imageSignatureMetaInfo, signature);
        return false;
    }

    internal override BaseSignature CreateSignature(SignatureMetaInfo metaInfo)
    {
        // The meta info must be an ImageSignatureMetaInfo; the cast result is not checked before
        // its members are read.
        ImageSignatureMetaInfo imageSignatureMetaInfo = metaInfo as ImageSignatureMetaInfo;
        ImageSignature imageSignature = new ImageSignature();
        imageSignature.SetPageNumber(new int?(imageSignatureMetaInfo.PageNumber));
        imageSignature.SetSignatureId(imageSignatureMetaInfo.GUID);
        imageSignature.IsSignature = imageSignatureMetaInfo.IsSignature;
        imageSignature.SetDeleted(imageSignatureMetaInfo.Deleted);
        imageSignature.Top = imageSignatureMetaInfo.Top;
        imageSignature.Left = imageSignatureMetaInfo.Left;
        imageSignature.Width = imageSignatureMetaInfo.Width;
        imageSignature.Height = imageSignatureMetaInfo.Height;
        imageSignature.CreatedOn = imageSignatureMetaInfo.CreatedOn;
        imageSignature.ModifiedOn = imageSignatureMetaInfo.ModifiedOn;
        imageSignature.SetSize(imageSignatureMetaInfo.Size);
        // A null or empty Format gives FileType.Unknown; otherwise the format is resolved as a
        // file extension.
        imageSignature.SetFormat(!string.IsNullOrEmpty(imageSignatureMetaInfo.Format) ? FileType.FromExtension(imageSignatureMetaInfo.Format) : FileType.Unknown);
        imageSignature.ApplyMetaInfo((SignatureMetaInfo)imageSignatureMetaInfo);
        return (BaseSignature)imageSignature;
    }
}
