/*
 * Draws a metafile record by opening its bytes as a document, applying the context's primary font
 * bounds to the renderer and rendering onto the bridge; the document is disposed afterwards.
 */
using System.IO;

internal sealed class ImageResizer3 : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        using (DocumentFile documentFile = DocumentFile.Open(new MemoryStream(((MetaFileBuffer)record).ToBytes())))
        {
            ElementRenderer renderer = ElementRenderer.Create(documentFile);
            renderer.ApplyBounds(context.GetPrimaryFont());
            // Only when the target's first element is nonzero is it replaced with a pure scale
            // from document size to bound size; for example, a width of 200 drawn into 100 gives
            // an x scale of 0.5.
            if (bridge.GetTarget().ToArray()[0] != 0f)
            {
                AffineMatrix8 scale = new AffineMatrix8((float)context.GetPrimaryFont().GetWidth() / (float)documentFile.GetWidth(), 0f, 0f, (float)context.GetPrimaryFont().GetHeight() / (float)documentFile.GetHeight(), 0f, 0f);
                bridge.SetTarget(scale);
            }
            renderer.Draw(bridge);
        }
    }
}
