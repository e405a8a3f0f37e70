/*
 * Loads chart defaults and chart styles from XML resources embedded in the assembly. ApplyDefaults
 * and LoadStyle each open a resource, rewind it, and read it through a DmlXmlReader attached to a
 * context built on a new placeholder part from CreateEmptyPart. ApplyDefaults finds the section
 * named for the chart type and passes each entry in it to ChartDefaultsReader, which updates the
 * given chart. LoadStyle picks a resource by style number, then returns the first style whose id
 * attribute matches, or null.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing.Charts;

internal static class ChartStyleResources
{
    /// <summary>
    /// Ascending style-number thresholds. GetResourceName picks the largest entry not above the
    /// requested id, so the array must stay sorted, and its first entry is the fallback for ids
    /// below every other threshold.
    /// </summary>
    private static readonly int[] StyleVersions = new int[] { 1, 222, 245, 264, 284, 305, 326, 346, 385, 415 };

    public static void ApplyDefaults(ChartSpace chart, ChartType chartType, int version)
    {
        // The defaults come from one fixed resource whatever the chart type. The using block
        // disposes the stream on return and on exceptions.
        using (Stream stream = EmbeddedResource.Open(EncryptedStrings.Get(-746453168)))
        {
            // Rewinds so reading starts at the first byte even if the stream was positioned
            // elsewhere.
            stream.Position = 0L;
            DmlXmlReader reader = new DmlXmlReader(stream, new DmlReaderOptions());
            DmlReaderContext context = DmlReaderContextFactory.Create(CreateEmptyPart());
            // A negative version leaves the placeholder document's version as it is. Zero or more
            // is stored before the reader is attached and before any entry is read.
            if (version >= 0)
            {
                ((Document)context.GetDocument()).BuiltInDocumentProperties.Version = version;
            }
            context.SetReader(reader);
            // An unmapped chart type yields an empty name, which a named element never equals, so
            // every section is skipped and ChartDefaultsReader is never called.
            string elementName = GetChartElementName(chartType);
            while (context.GetReader().ReadToNextChild(EncryptedStrings.Get(-746453213)))
            {
                if (context.GetReader().GetLocalName() == elementName)
                {
                    // Inside the matching section, each child with the same name is passed in
                    // document order to ChartDefaultsReader.Read, all against the same chart.
                    while (context.GetReader().ReadToNextChild(elementName))
                    {
                        ChartDefaultsReader.Read(context, chart);
                    }
                }
                else
                {
                    // Skip moves past the whole non-matching section so the outer loop resumes at
                    // its next sibling.
                    context.GetReader().Skip();
                }
            }
        }
    }

    internal static ChartStyle LoadStyle(int styleId, Document document)
    {
        // The resource depends only on the threshold band. For example, ids 245 through 263 all
        // read the file for 245.
        string resourceName = GetResourceName(styleId);
        _ = document.Theme;
        using (Stream stream = EmbeddedResource.Open(resourceName))
        {
            stream.Position = 0L;
            DmlXmlReader reader = new DmlXmlReader(stream, new DmlReaderOptions());
            DmlReaderContext context = DmlReaderContextFactory.Create(CreateEmptyPart());
            context.SetReader(reader);
            // Ids are compared as text, so the attribute must equal the plain decimal form
            // exactly. A missing attribute reads as the empty default, which never matches because
            // an int's string is never empty.
            string id = styleId.ToString();
            while (context.GetReader().ReadToNextChild(EncryptedStrings.Get(-746453220)))
            {
                if (context.GetReader().GetAttribute(EncryptedStrings.Get(-745882630), string.Empty) == id)
                {
                    // Returning inside the using block still disposes the stream.
                    return ChartStyleReader.Read(context);
                }
                context.GetReader().Skip();
            }
        }
        // Reached only when the chosen resource has no element with the requested id.
        return null;
    }

    private static string GetResourceName(int styleId)
    {
        int index = 1;
        // Advances while the next threshold is not above the id. Example: for id 250, index goes
        // to 2 (250 >= 222), then 3 (250 >= 245), then stops at 264, so StyleVersions[2] = 245 is
        // used. An id of 100 stops at index 1 and uses 1. An id of 500 runs to the array length
        // and uses 415.
        for (; index < StyleVersions.Length && styleId >= StyleVersions[index]; index++)
        {
        }
        return string.Format(EncryptedStrings.Get(-746453234), StyleVersions[index - 1]);
    }

    private static string GetChartElementName(ChartType chartType)
    {
        switch (chartType)
        {
            case ChartType.Area:
            case ChartType.AreaStacked:
            case ChartType.AreaPercentStacked:
                return EncryptedStrings.Get(-746347051);
            case ChartType.Area3D:
            case ChartType.Area3DStacked:
            case ChartType.Area3DPercentStacked:
                return EncryptedStrings.Get(-746347083);
            case ChartType.Bar:
            case ChartType.BarStacked:
            case ChartType.BarPercentStacked:
                return EncryptedStrings.Get(-746345739);
            case ChartType.Bar3D:
            case ChartType.Bar3DStacked:
            case ChartType.Bar3DPercentStacked:
                return EncryptedStrings.Get(-746347170);
            case ChartType.Bubble:
            case ChartType.Bubble3D:
                return EncryptedStrings.Get(-746347119);
            case ChartType.Column:
            case ChartType.ColumnStacked:
            case ChartType.ColumnPercentStacked:
                return EncryptedStrings.Get(-746453819);
            case ChartType.Column3D:
                return EncryptedStrings.Get(-746453836);
            case ChartType.Column3DStacked:
            case ChartType.Column3DPercentStacked:
            case ChartType.Column3DClustered:
                return EncryptedStrings.Get(-746453851);
            case ChartType.Doughnut:
                return EncryptedStrings.Get(-746345756);
            case ChartType.Line:
            case ChartType.LineStacked:
            case ChartType.LinePercentStacked:
                return EncryptedStrings.Get(-746347067);
            case ChartType.Line3D:
                return EncryptedStrings.Get(-746347097);
            case ChartType.Pie:
                return EncryptedStrings.Get(-746347258);
            case ChartType.PieOfBar:
            case ChartType.PieOfPie:
                return EncryptedStrings.Get(-746347185);
            case ChartType.Pie3D:
                return EncryptedStrings.Get(-746347155);
            case ChartType.Radar:
                return EncryptedStrings.Get(-746347140);
            case ChartType.Scatter:
                return EncryptedStrings.Get(-746347208);
            case ChartType.Stock:
                return EncryptedStrings.Get(-746347133);
            case ChartType.Surface:
                return EncryptedStrings.Get(-746347221);
            case ChartType.Surface3D:
                return EncryptedStrings.Get(-746345776);
            case ChartType.Treemap:
                return EncryptedStrings.Get(-746349939);
            case ChartType.Sunburst:
                return EncryptedStrings.Get(-746349922);
            case ChartType.Histogram:
                return EncryptedStrings.Get(-745933578);
            case ChartType.Pareto:
                return EncryptedStrings.Get(-746453857);
            case ChartType.BoxAndWhisker:
                return EncryptedStrings.Get(-746349866);
            case ChartType.Waterfall:
                return EncryptedStrings.Get(-746349965);
            case ChartType.Funnel:
                return EncryptedStrings.Get(-746008240);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Each call builds a new part, so contexts never share a stream. The resource is copied into
    /// memory and rewound so the context reads it from the start.
    /// </summary>
    private static PartData CreateEmptyPart()
    {
        PartData part = new PartData(EncryptedStrings.Get(-746400321), EncryptedStrings.Get(-746400342));
        part.SetStream(new MemoryStream());
        ResourceLoader.CopyTo(EncryptedStrings.Get(-746400355), part.GetStream());
        part.GetStream().Position = 0L;
        return part;
    }
}
