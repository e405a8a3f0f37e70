/*
 * Builds a thumbnail for a document and stores it in the document's built-in Thumbnail property.
 * GenerateThumbnail checks its arguments, obtains a K7 image from CreateThumbnailImage, encodes it
 * to bytes and assigns them. Unless the options ask for the first page, the first node picked by
 * the YUZ filter is tried. If that node is a Shape, its image data is stretched to the thumbnail
 * size. Otherwise page zero is rendered at that size.
 */
using System;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Rendering;

internal static class ThumbnailGenerator
{
    internal static void GenerateThumbnail(Document document, ThumbnailGeneratingOptions options)
    {
        if (document == null)
            throw new ArgumentNullException(YFP.O(-746182388));
        if (options == null)
            throw new ArgumentNullException(YFP.O(-746180873));
        byte[] thumbnail = ThumbnailGenerator.RenderThumbnailBytes(document, options);
        // A null result leaves any existing thumbnail in place.
        if (thumbnail == null)
            return;
        document.BuiltInDocumentProperties.Thumbnail = thumbnail;
    }

    private static byte[] RenderThumbnailBytes(Document document, ThumbnailGeneratingOptions options)
    {
        // The using block disposes the image once its encoded bytes are copied out.
        using (K7 image = ThumbnailGenerator.CreateThumbnailImage(document, options))
        {
            Nf format = Nf.Png;
            MemoryStream stream = new MemoryStream();
            try
            {
                image.r((Stream) stream, format);
                return stream.ToArray();
            }
            finally
            {
                ((IDisposable) stream).Dispose();
            }
        }
    }

    private static K7 CreateThumbnailImage(Document document, ThumbnailGeneratingOptions options)
    {
        K7 image = null;
        // When the first-image path yields null, control falls through to the first-page render.
        if (!options.GenerateFromFirstPage)
            image = ThumbnailGenerator.CreateFromFirstImage(document, options);
        if (image != null)
            return image;
        return ThumbnailGenerator.CreateFromFirstPage(document, options);
    }

    private static K7 CreateFromFirstImage(Document document, ThumbnailGeneratingOptions options)
    {
        NUZ filter = new YUZ();
        NodeCollection nodes = new NodeCollection((CompositeNode) document, (oV) filter, true);
        if (nodes.Count == 0)
            return (K7) null;
        byte[] imageBytes = (byte[]) null;
        // A first node that is not a Shape gives null bytes, so ScaleImage returns null.
        if (nodes[0].NodeType == NodeType.Shape)
            imageBytes = ((Shape) (object) nodes[0]).ImageData.ToByteArray();
        return ThumbnailGenerator.ScaleImage(imageBytes, options);
    }

    private static K7 ScaleImage(byte[] imageBytes, ThumbnailGeneratingOptions options)
    {
        if (imageBytes == null)
            return (K7) null;
        K7 source = new K7(imageBytes);
        try
        {
            int width = options.ThumbnailSize.Width;
            int height = options.ThumbnailSize.Height;
            K7 target = new K7(width, height);
            // The whole source is mapped onto the whole target, so aspect ratio is not kept: a
            // 400x200 source drawn into 100x100 shrinks 4x across and 2x down.
            source.F(new Rectangle(0, 0, source.t3(), source.n3()), target, new Rectangle(0, 0, width, height));
            return target;
        }
        finally
        {
            ((IDisposable) source).Dispose();
        }
    }

    private static K7 CreateFromFirstPage(Document document, ThumbnailGeneratingOptions options)
    {
        Size size = options.ThumbnailSize;
        int width = size.Width;
        size = options.ThumbnailSize;
        int height = size.Height;
        K7 image = new K7(width, height);
        IZ canvas = new IZ(image);
        try
        {
            canvas.u();
            // Page index 0 is drawn from (0,0), filling the thumbnail's width and height.
            document.RenderToSize(0, canvas.Q(), 0.0f, 0.0f, (float) options.ThumbnailSize.Width, (float) options.ThumbnailSize.Height);
        }
        finally
        {
            ((IDisposable) canvas).Dispose();
        }
        // The canvas is disposed, but the image it drew into is returned to the caller, who must
        // dispose it.
        return image;
    }
}
