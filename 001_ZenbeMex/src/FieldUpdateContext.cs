/*
 * Lets a shape reader work against a DocumentBuilder: it supplies the builder's document, an XML
 * reader over the given string, image bytes through the resource loader, and a shared table of
 * drawing defaults by id. Shape registration and lookup do nothing or return null, GetWriter
 * returns null, and the image-source accessors throw. ReadTextContent is how shape text enters the
 * document: the collected markup is inserted as HTML at a paragraph inside the shape.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class FieldUpdateContext : IShapeHost
{
    private int shapeCount;

    private readonly DocumentBuilder builder;

    private readonly IDictionary<string, DrawingDefaults> drawingDefaults;

    private readonly ResourceLoader3 resourceLoader;

    private readonly ReaderBase2 reader;

    internal FieldUpdateContext(DocumentBuilder documentBuilder, IDictionary<string, string> namespaces, IDictionary<string, DrawingDefaults> defaults, ResourceLoader3 loader, string xml)
    {
        builder = documentBuilder;
        drawingDefaults = defaults;
        resourceLoader = loader;
        reader = new ReaderBase2(xml, namespaces);
    }

    DocumentBase IShapeHost.GetDocument()
    {
        return builder.Document;
    }

    ReaderBase2 IShapeHost.GetReader()
    {
        return reader;
    }

    int IShapeHost.GetShapeCount()
    {
        return shapeCount;
    }

    void IShapeHost.SetShapeCount(int value)
    {
        shapeCount = value;
    }

    /// <summary>
    /// No writer is offered for any name.
    /// </summary>
    IDocumentWriter2 IShapeHost.GetWriter(string name)
    {
        return null;
    }

    byte[] IShapeHost.GetImageData(string uri)
    {
        return resourceLoader.GetImageBytes(builder.Document.GetBaseUri(), uri);
    }

    string IShapeHost.ResolveUri(string uri)
    {
        return uri;
    }

    /// <summary>
    /// Fetches the image bytes again only to test them for null, using the same call as
    /// GetImageData.
    /// </summary>
    bool IShapeHost.IsImageMissing(string uri)
    {
        return resourceLoader.GetImageBytes(builder.Document.GetBaseUri(), uri) == null;
    }

    void IShapeHost.AddShape(ShapeBase shape)
    {
    }

    void IShapeHost.AddShape(string id, ShapeBase shape)
    {
    }

    ShapeBase IShapeHost.FindShape(string id)
    {
        return null;
    }

    void IShapeHost.Complete()
    {
    }

    /// <summary>
    /// Appends a new paragraph to the shape and moves the builder into it. It then collects element
    /// values until the end element, wraps them in a string-table prefix and suffix, and inserts
    /// the result as HTML. The builder must return to its earlier paragraph afterwards, or later
    /// writes would land inside the shape. Returns false.
    /// </summary>
    bool IShapeHost.ReadTextContent(ShapeBase shape)
    {
        Paragraph paragraph = new Paragraph(builder.Document);
        shape.AppendChild(paragraph);
        Paragraph currentParagraph = builder.CurrentParagraph;
        builder.MoveTo(paragraph);
        StringBuilder html = new StringBuilder(StringTable2.Lookup(-2076236690));
        while (!reader.IsEndElement(StringTable2.Lookup(-2076354998)) && reader.ReadUntil(StringTable2.Lookup(-2076354998)))
        {
            html.Append(reader.ReadElementValue());
        }

        html.Append(StringTable2.Lookup(-2076805888));
        HtmlLoader loader = new HtmlLoader(new ExportOptions3(), LoadFormat.Html, resourceLoader);
        loader.InsertHtml(html.ToString(), builder, HtmlInsertOptions.None, true);
        builder.MoveTo(currentParagraph);
        return false;
    }

    /// <summary>
    /// An invalid id is skipped, and a repeated id replaces the earlier defaults.
    /// </summary>
    void IShapeHost.AddDrawingDefaults(string id, DrawingDefaults defaults)
    {
        if (StringHelper.IsValid(id))
        {
            drawingDefaults[id] = defaults;
        }
    }

    /// <summary>
    /// Drops one leading character when the id has the string-table prefix. An invalid or unknown
    /// id gives null rather than a dictionary exception.
    /// </summary>
    DrawingDefaults IShapeHost.FindGroup(string id)
    {
        if (id.StartsWith(StringTable2.Lookup(-2076957806), StringComparison.Ordinal))
        {
            id = id.Substring(1);
        }

        if (!StringHelper.IsValid(id) || !drawingDefaults.ContainsKey(id))
        {
            return null;
        }

        return drawingDefaults[id];
    }

    void IShapeHost.SetImageSource(Shape shape, string source)
    {
        throw new NotSupportedException(StringTable2.Lookup(-2076236647));
    }

    string IShapeHost.GetImageSource(Shape shape)
    {
        throw new NotSupportedException(StringTable2.Lookup(-2076236647));
    }
}
