/*
 * Saves a node tree to a stream by rendering it through a stream render context, and loads one
 * back by SAX-parsing the stream into a value handler. Every Save overload ends in the
 * five-argument form, which sets the context options before rendering.
 */
using System;

internal sealed class StreamImageIO
{
    public void Save(System.IO.Stream stream, NodeBase5 image)
    {
        Save(stream, image, false);
    }

    /// <summary>
    /// Defaults to no fill colour and a dpi of 1.
    /// </summary>
    public void Save(System.IO.Stream stream, NodeBase5 image, bool patternFill)
    {
        Save(stream, image, patternFill, null, 1f);
    }

    public void Save(System.IO.Stream stream, NodeBase5 image, ArgbColor3 fillColor, float dpi)
    {
        Save(stream, image, false, fillColor, dpi);
    }

    public void Save(System.IO.Stream stream, NodeBase5 image, bool patternFill, ArgbColor3 fillColor, float dpi)
    {
        if (stream is null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922773869));
        }

        if (image is null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922773864));
        }

        StreamRenderContext rasterizer = new StreamRenderContext(stream);
        rasterizer.SetVisible(patternFill);
        // A fill colour also switches clipping on; without one, clipping is left as the context
        // sets it.
        if (fillColor != null)
        {
            rasterizer.SetClipped(true);
            rasterizer.SetFillColor(fillColor);
        }

        rasterizer.SetLineWidth(dpi);
        rasterizer.CreateRenderContext().Render(image);
    }

    /// <summary>
    /// The handler builds the node while the parser streams events into it, and its current value
    /// is the result.
    /// </summary>
    public NodeBase5 Load(System.IO.Stream stream)
    {
        if (stream is null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922773907));
        }

        XmlElementHandler loadHandler = new XmlElementHandler(new ScopedValueReader());
        XmlSaxParser parser = new XmlSaxParser();
        parser.SetContentHandler(loadHandler);
        parser.Parse(stream);
        return loadHandler.GetCurrentValue();
    }
}
