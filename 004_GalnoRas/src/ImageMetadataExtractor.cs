/*
 * Builds signature info from the property items of a rendered image. The first item that passes
 * MatchesSignature is decoded into the result's SignatureInfo; when searchForMoreItems is set,
 * items that fail the test are kept as extra metadata signatures. MatchesSignature and
 * MatchesProperty apply the same test: the item must be longer than the sign length and its
 * signature text must contain the info key.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

internal sealed class ImageMetadataExtractor : TypeCache<ImageMetadataExtractor>, ISignatureFactory
{
    public SignatureInfo CreateSignature(SignatureOperation operation, SignatureSettings settings, bool searchForMoreItems)
    {
        // If the operation is not an IImageHolder, the as-cast yields null and this call throws
        // NullReferenceException.
        Image image = (operation as IImageHolder).RenderImage(false);
        SignatureContext result = ExtractMetadata(image, settings, searchForMoreItems);
        SignatureInfo data = result.GetInfo();
        // No match leaves the info null, so an empty SignatureInfo is returned.
        if (data == null)
        {
            data = new SignatureInfo();
        }

        if (searchForMoreItems && result != null)
        {
            if (result.GetMetadata()?.Count > 0)
            {
                // The additional list is created when missing and then extended, so earlier
                // entries are kept.
                data.SetAdditionalSignatures(data.GetAdditionalSignatures() ?? new List<MetadataSignature>());
                data.GetAdditionalSignatures().AddRange(result.GetMetadata());
            }
        }

        return data;
    }

    private SignatureContext ExtractMetadata(Image rasterImage, SignatureSettings settings, bool searchForMoreItems)
    {
        SignatureContext result = new SignatureContext();
        // Null settings fall back to defaults, which are then attached to the collected
        // signatures.
        settings = settings ?? new SignatureSettings();
        if (rasterImage != null && rasterImage.PropertyItems.Length != 0)
        {
            foreach (PropertyItem pi in rasterImage.PropertyItems)
            {
                ImageMetadataSignature signature = new ImageMetadataSignature(pi, settings);
                bool isSignature = MatchesSignature(pi, signature);
                // Only the first match is decoded. Later matches are neither decoded nor
                // collected, since collection below needs a failed match.
                if (result.GetInfo() == null && isSignature)
                {
                    //NOTE! this code must be executed only once: first valid signature found
                    MetaInfoEnvelope envelope = MetaInfoEnvelope
                        .FromSignature((MetadataSignature)MetadataSearchProcessor.CreateSignature(new SignatureSettings(), pi));
                    result.SetInfo(envelope.ReadMetaInfo());
                    result.GetInfo().SetTag((ushort)pi.Id);
                    if (searchForMoreItems)
                    {
                        // When searching for more items, the loop goes on; continue also keeps
                        // this matched item out of the metadata list.
                        continue;
                    }

                    break;
                }

                if (searchForMoreItems && !isSignature)
                {
                    settings.AttachTo(signature);
                    result.GetMetadata().Add(signature);
                }
            }
        }

        return result;
    }

    internal static bool MatchesSignature(PropertyItem pi, ImageMetadataSignature signature)
    {
        //NOTE! try-to-compare any found "not empty" ExifProperties with signature structure.
        bool notEmpty = pi.Len > SignKeys.GetSignLength();
        if (notEmpty)
        {
            notEmpty = signature.ToString().Contains(SignKeys.GetInfoKey());
        }

        return notEmpty;
    }

    internal static bool MatchesProperty(SignatureOperation operation, PropertyItem pi)
    {
        //NOTE! try-to-compare any found "not empty" ExifProperties with signature structure.
        bool notEmpty = pi.Len > SignKeys.GetSignLength();
        if (notEmpty)
        {
            SignatureSettings settings = operation.GetSettings() ?? new SignatureSettings();
            // Settings come from the operation, or defaults when it has none.
            notEmpty = new ImageMetadataSignature(pi, settings).ToString().Contains(SignKeys.GetInfoKey());
        }

        return notEmpty;
    }
}
