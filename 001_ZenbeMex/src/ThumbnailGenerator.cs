/// <summary>
/// Builds a PNG thumbnail for a document and stores it in BuiltInDocumentProperties.Thumbnail.
/// Unless GenerateFromFirstPage is set, the first image shape matched by ImageShapeFilter is scaled
/// to ThumbnailSize. When there is no such image, or the match isn't a Shape, the first page is
/// rendered at that size instead. Each bitmap is created by a helper and disposed by RenderToBytes
/// after encoding.
/// </summary>
internal static class ThumbnailGenerator {
    internal static void GenerateThumbnail(ZenbeMex.Document document, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        if (document == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076686756));
        }
        if (options == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076686775));
        }
        // The thumbnail property is only assigned when rendering produced bytes.
        byte[] thumbnail = RenderToBytes(document, options);
        if (thumbnail != null) {
            document.BuiltInDocumentProperties.Thumbnail = thumbnail;
        }
    }

    private static byte[] RenderToBytes(ZenbeMex.Document document, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        // The using block owns the bitmap from either source and disposes it once the PNG bytes
        // are copied out of the stream.
        using (Bitmap2 bitmap = CreateThumbnailImage(document, options)) {
            ImageFormat3 format = ImageFormat3.Png;
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                bitmap.cvfz((System.IO.Stream)stream, format);
                return stream.ToArray();
            }
        }
    }

    private static Bitmap2 CreateThumbnailImage(ZenbeMex.Document document, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        Bitmap2 bitmap = null;
        if (!options.GenerateFromFirstPage) {
            bitmap = CreateFromFirstImage(document, options);
        }
        if (bitmap != null) {
            return bitmap;
        }
        return RenderFirstPage(document, options);
    }

    private static Bitmap2 CreateFromFirstImage(ZenbeMex.Document document, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        INodeFilter filter = new ImageShapeFilter();
        ZenbeMex.NodeCollection shapes = new ZenbeMex.NodeCollection((ZenbeMex.CompositeNode)document, (NodeMatcher)filter, true);
        if (shapes.Count == 0) {
            return null;
        }
        byte[] imageBytes = null;
        // Only a Shape yields image bytes. Any other matched node type leaves imageBytes null,
        // which makes ScaleImage return null and triggers the page-render fallback.
        if (shapes[0].NodeType == ZenbeMex.NodeType.Shape) {
            imageBytes = ((ZenbeMex.Drawing.Shape)shapes[0]).ImageData.ToByteArray();
        }
        return ScaleImage(imageBytes, options);
    }

    private static Bitmap2 ScaleImage(byte[] imageBytes, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        if (imageBytes == null) {
            return null;
        }
        using (Bitmap2 source = new Bitmap2(imageBytes)) {
            int width = options.ThumbnailSize.Width;
            int height = options.ThumbnailSize.Height;
            Bitmap2 scaled = new Bitmap2(width, height);
            // Passes the full source size (cbow by cbox) and the full thumbnail size as the two
            // rectangles, with no adjustment for different proportions. The source bitmap is
            // disposed on return and only the scaled copy survives.
            source.cvfz(new System.Drawing.Rectangle(0, 0, source.cbow(), source.cbox()), scaled, new System.Drawing.Rectangle(0, 0, width, height));
            return scaled;
        }
    }

    private static Bitmap2 RenderFirstPage(ZenbeMex.Document document, ZenbeMex.Rendering.ThumbnailGeneratingOptions options) {
        System.Drawing.Size size = options.ThumbnailSize;
        Bitmap2 bitmap = new Bitmap2(size.Width, size.Height);
        // The canvas is disposed before returning, while the bitmap is handed to the caller, which
        // must dispose it.
        using (GraphicsCanvas canvas = new GraphicsCanvas((IGraphicsSurface)bitmap)) {
            canvas.afcw();
            // Renders page index 0 into a region at the origin, sized exactly to the thumbnail,
            // after afcw has been called on the canvas.
            document.RenderToSize(0, canvas.afdb(), 0f, 0f, size.Width, size.Height);
        }
        return bitmap;
    }
}
