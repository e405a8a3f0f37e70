/*
 * Writes the story content of footnote, endnote and comment shapes as XML. The shape type chooses
 * a name, and WriteNamedNode formats that name into a wrapper element. Each story service inside
 * becomes a child element that carries a level attribute, with its body written by ChartXmlWriter.
 */
using System;

internal static class ShapeLayoutHelper
{
    /// <summary>
    /// Footnote and footnote-separator shapes share one name, endnotes and comments each have their
    /// own, and any other type throws ArgumentException.
    /// </summary>
    internal static void WriteExpression(EscherShapeBase d, ChartContext3 e)
    {
        ShapeType2 shapeType = d.GetShapeType();
        string name;
        if (shapeType == ShapeType2.Footnote || shapeType == ShapeType2.FootnoteSeparator)
        {
            name = StringTable2.Lookup(-2076887082);
        }
        else if (shapeType == ShapeType2.Endnote)
        {
            name = StringTable2.Lookup(-2076794061);
        }
        else if (shapeType == ShapeType2.Comment)
        {
            name = StringTable2.Lookup(-2076893657);
        }
        else
        {
            throw new ArgumentException(StringTable2.Lookup(-2076341307));
        }
        ShapeLayoutHelper.WriteNamedNode(name, d.Font(), e);
    }

    /// <summary>
    /// A null or empty container writes nothing, not even the wrapper. The stories are written in a
    /// fixed order, border, image, text, style, and the element is closed with the same formatted
    /// name.
    /// </summary>
    internal static void WriteNamedNode(string d, ServiceContainer e, ChartContext3 x)
    {
        if (e == null || e.IsEmpty())
        {
            return;
        }
        XmlWriter writer = x.GetWriter();
        string text = string.Format(StringTable2.Lookup(-2076341527), d);
        writer.WriteStartElement(text);
        ShapeLayoutHelper.WriteStory(e.GetBorderService(), x);
        ShapeLayoutHelper.WriteStory(e.GetImageService(), x);
        ShapeLayoutHelper.WriteStory(e.GetTextService(), x);
        ShapeLayoutHelper.WriteStory(e.GetStyleService(), x);
        writer.WriteEndElement(text);
    }

    private static void WriteStory(StyleService d, ChartContext3 e)
    {
        XmlWriter writer = e.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076340967));
        // Only this overload formats the level through DrawingEnumMaps before writing it.
        writer.WriteAttribute(StringTable2.Lookup(-2076325552), (object)DrawingEnumMaps.FormatOutlineLevel(d.GetLevel()), (object)0);
        ChartXmlWriter.WriteChart(d.GetBody(), e);
        writer.WriteEndElement(StringTable2.Lookup(-2076340967));
    }

    private static void WriteStory(ImageService d, ChartContext3 e)
    {
        XmlWriter writer = e.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076340983));
        writer.WriteAttribute(StringTable2.Lookup(-2076325552), (object)d.Level(), (object)0);
        ChartXmlWriter.WriteChart(d.GetBody(), e);
        writer.WriteEndElement(StringTable2.Lookup(-2076340983));
    }

    private static void WriteStory(BorderService d, ChartContext3 e)
    {
        XmlWriter writer = e.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076340935));
        writer.WriteAttribute(StringTable2.Lookup(-2076325552), (object)d.GetLevel(), (object)0);
        ChartXmlWriter.WriteChart(d.GetBody(), e);
        writer.WriteEndElement(StringTable2.Lookup(-2076340935));
    }

    private static void WriteStory(ColorLayer d, ChartContext3 e)
    {
        XmlWriter writer = e.GetWriter();
        writer.WriteStartElement(StringTable2.Lookup(-2076340949));
        writer.WriteAttribute(StringTable2.Lookup(-2076325552), (object)d.GetLevel(), (object)0);
        ChartXmlWriter.WriteChart(d.GetBody(), e);
        writer.WriteEndElement(StringTable2.Lookup(-2076340949));
    }
}
