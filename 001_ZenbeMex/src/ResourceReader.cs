/*
 * Reads one diagram element from a token reader into a DiagramData and returns null if the current
 * element has a different name. It reads two attributes, then walks the child elements. Series, x
 * values and y values are collected into lists, while header, style and extension children go to
 * their own parsers, and unknown children are skipped. Series are read the same way into list
 * items that hold node info and numeric items. Every reader method shares the loader's current
 * token reader and the load context, so each call consumes the elements it reads.
 */
using System.Collections.Generic;

internal sealed class ResourceReader : ParserBase2
{
    private readonly DocumentLoader5 loader;
    private readonly TokenReader3 reader;
    private readonly LoadContext context;

    private ResourceReader(DocumentLoader5 loader, LoadContext context)
    {
        this.loader = loader;
        // Taken once at construction; every Read method advances this same reader.
        this.reader = loader.CurrentContext();
        this.context = context;
    }

    /// <summary>
    /// A new reader is made for each call, so no state carries over between documents.
    /// </summary>
    internal static DiagramData ReadDocument(DocumentLoader5 loader, LoadContext context)
    {
        ResourceReader p = new ResourceReader(loader, context);
        return p.Read();
    }

    private DiagramData Read()
    {
        if (reader.GetName() != StringTable.GetString(1247596622))
            return null;

        DiagramData chart = new DiagramData();
        // A missing attribute defaults to an empty string.
        chart.SetPrimary(reader.GetAttribute(StringTable.GetString(1247603777), string.Empty));
        chart.SetSecondary(reader.GetAttribute(StringTable.GetString(1247600230), string.Empty));

        string switchName;
        List<ListItem> series = new List<ListItem>();
        List<ColumnItem> xValues = new List<ColumnItem>();
        List<ColumnItem> yValues = new List<ColumnItem>();
        // The loop runs while ReadChild yields another child of the diagram element.
        while (reader.ReadChild(StringTable.GetString(1247596622)))
        {
            switchName = reader.GetName();
            if (switchName == StringTable.GetString(1247037779))
            {
                yValues.Add(ColumnItemReader.ReadItem(reader));
            }
            else if (switchName == StringTable.GetString(1247600209))
            {
                xValues.Add(ColumnItemReader.ReadItem(reader));
            }
            else if (switchName == StringTable.GetString(1247600206))
            {
                // Header and style children, and later the series and y-value arrays, all go
                // through SetPrimary overloads; the argument type selects which part is set.
                chart.SetPrimary(ColumnItemReader.ReadHeader(reader));
            }
            else if (switchName == StringTable.GetString(1247600185))
            {
                series.Add(ReadListItem());
            }
            else if (switchName == StringTable.GetString(1247602719))
            {
                chart.SetPrimary(DocumentParser4.ParseStylesDefault(loader, context));
            }
            else if (switchName == StringTable.GetString(1247603485))
            {
                chart.AddExtension(ExtensionFactory.Create(loader));
            }
            else
            {
                // Unrecognised children are skipped, so reading goes on with the next sibling.
                SkipElement(reader);
            }
        }
        // The lists are stored only after the loop. Repeated x or y children therefore build up in
        // document order, and when none appear an empty array is set.
        chart.SetPrimary(series.ToArray());
        chart.SetPrimary(yValues.ToArray());
        chart.SetSecondary(xValues.ToArray());
        return chart;            
    }

    private ListItem ReadListItem()
    {
        ListItem chartSeries = new ListItem();
        // A missing series name defaults to an empty string.
        chartSeries.Set(reader.GetAttribute(StringTable.GetString(1247144043), string.Empty));

        string switchName;
        while (reader.ReadChild(StringTable.GetString(1247600185)))
        {
            switchName = reader.GetName();
            if (switchName == StringTable.GetString(1247103895))
            {
                // Values, node info, styles and layout each go to the Set overload that matches
                // their type.
                chartSeries.Set(ValueParser3.Parse(reader, context));
            }
            else if (switchName == StringTable.GetString(1247603437))
            {
                chartSeries.Set(ReadNodeInfo());
            }
            else if (switchName == StringTable.GetString(1247602719))
            {
                chartSeries.Set(DocumentParser4.ParseStylesDefault(loader, context));
            }
            else if (switchName == StringTable.GetString(1247604675))
            {
                chartSeries.Set(DocumentParser4.ParseLayoutDefault(loader, context));
            }
            else if (switchName == StringTable.GetString(1247603485))
            {
                // Extensions are added rather than set, so several extension children all stay on
                // the series.
                chartSeries.AddExtension(ExtensionFactory.Create(loader));
            }
            else
            {
                SkipElement(reader);
            }
        }
        return chartSeries;
    }

    private NodeInfo ReadNodeInfo()
    {
        NodeInfo nodeInfo = new NodeInfo();
        // Only numeric item and layout children are read; every other child is skipped.
        while (reader.ReadChild(StringTable.GetString(1247603437)))
        {
            string switchName = reader.GetName();
            if (switchName == StringTable.GetString(1247596607))
            {
                nodeInfo.Set(ReadNumericItem());
            }
            else if (switchName == StringTable.GetString(1247604675))
            {
                nodeInfo.Set(DocumentParser4.ParseLayoutDefault(loader, context));
            }
            else
            {
                SkipElement(reader);
            }
        }
        return nodeInfo;
    }

    private NumericItem ReadNumericItem()
    {
        NumericItem item = new NumericItem();
        // The value defaults to 0 when the attribute is absent.
        item.SetValue(reader.GetDoubleAttribute(StringTable.GetString(1247022057), 0d, context));
        return item;
    }
}
