/// <summary>
/// Wraps a System.Drawing image as a layout element. The element's size is the image size plus the
/// four anchor margins. Its single child is a raster node built from the image, re-encoded in the
/// image's own format. That node is created on first request and cached, so it keeps the position
/// the element had at that moment, and later location changes do not move it.
/// </summary>
internal sealed class ImageNode : LayoutElement
{
    
    private readonly System.Drawing.Image image;
    
    private RasterNode node;
    
    public ImageNode(System.Drawing.Image image, ColorModel margins)
    {
        this.image = image;
        SetAnchor(margins);
    }
    
    public override System.Drawing.SizeF Size
    {
        get
        {
            System.Drawing.Size size = image.Size;
            // For example, a 100x50 image with left 2, right 3, top 4 and bottom 5 margins gives a
            // size of 105x59.
            return new System.Drawing.SizeF(size.Width + GetAnchor().GetLeft() + GetAnchor().GetRight(), image.Size.Height + GetAnchor().GetTop() + GetAnchor().GetBottom());
        }
    }
    
    public override Aspose.Rendering.GarmenixNode[] Children()
    {
        Aspose.Rendering.GarmenixNode[] nodes = new Aspose.Rendering.GarmenixNode[1];
        nodes[0] = GetNode();
        return nodes;
    }
    
    public RasterNode GetNode()
    {
        if (node == null)
        {
            // Built only once; every later call returns the cached node.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try
            {
                // Saving in RawFormat keeps the image's source encoding in the node's bytes.
                image.Save(stream, image.RawFormat);
                stream.Flush();
                System.Drawing.PointF position;
                System.Drawing.PointF location = GetLocation();
                // The image sits inside the margins, offset from the element's location by the
                // left and top anchors.
                position = new System.Drawing.PointF(location.X + GetAnchor().GetLeft(), GetLocation().Y + GetAnchor().GetTop());
                // ToArray passes only the written bytes; GetBuffer can return more, as the stream
                // capacity may exceed its length.
                node = new RasterNode(position, image.Size, stream.ToArray());
            }
            finally
            {
                ((System.IDisposable)stream).Dispose();
            }
        }
        return node;
    }
}
