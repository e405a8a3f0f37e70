/*
 * Writes a thumbnail section only when the image has a ThumbnailImage. It writes a code-0 and a
 * code-2 marker attribute, then the byte count under Cad090, then the preview bytes under Cad310
 * if there are any, and finally a closing code-0 attribute.
 */
using ZenviNor.FileFormats.Cad;
using System.Text;

internal sealed class ThumbnailSectionWriter2 : IEldeTixRenderer
{
    public void Render(EldeTix image, CadFileWriter writer)
    {
        if (image.ThumbnailImage != null)
        {
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
            writer.WriteAttribute(2, ResourceStrings2.GetString(-923319920));
            writer.WriteAttribute(CadEntityAttribute.Cad090, image.ThumbnailImage.BytesNumber);
            if (image.ThumbnailImage.PreviewImageData.Length > 0)
            {
                writer.WriteBinary(image.ThumbnailImage.PreviewImageData, CadEntityAttribute.Cad310);
            }
            writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
        }
    }
}
