using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using TemplateTable = GalnoRas.Parser.Templates.TemplateTable;

/// <summary>
/// Extracts template data from a document page
/// </summary>
internal sealed class TemplateFieldExtractor : FieldDataCollection
{
    private readonly Page page;

    public TemplateFieldExtractor(DocumentBase parser, GalnoRas.Parser.Templates.Template template, int pageNumber, OcrOptionsBuilder options) : base(parser, template, pageNumber)
    {
        IDocumentInfo documentInfo = GetOwner().GetEncoding();
        double scale = options.Source().GetScaleFactor();
        // The page size is multiplied by the OCR scale factor, so every rectangle later scaled
        // against page.Size.Width is in OCR pixel space.
        Size size = new Size(documentInfo.Pages[GetPosition()].Width * scale, documentInfo.Pages[GetPosition()].Height * scale);
        page = new Page(GetPosition(), size);

        // Check whether the template has hidden anchor fields
        bool hasHiddenFields = false;
        foreach (TemplateItem item in GetTemplate())
        {
            if (item is TemplateField field && field.IsHidden)
            {
                hasHiddenFields = true;
                break;
            }
        }

        // Recognize fields using text
        using (Stream stream = GetOwner().GetPageStream(GetPosition(), options.Source()))
        {
            // Any single hidden field switches the whole page to anchor-relative placement.
            // Visible fixed fields are then located from the anchor offsets instead of their
            // stored rectangles.
            if (hasHiddenFields)
            {
                ReadHiddenFields(stream, options);
            }
            else
            {
                ReadFixedPositionFields(stream, options);
            }
            
            // Tables and barcodes are read from the same stream after the fields, whichever field
            // mode ran.
            ReadTables(stream, options);
            ReadBarcodes(stream, options);
        }
    }

    /// <summary>
    /// Reads fields with positions restored from hidden anchor fields
    /// </summary>
    /// <param name="stream">Document stream</param>
    /// <param name="options">Parse options</param>
    private void ReadHiddenFields(Stream stream, OcrOptionsBuilder options)
    {
        // Extract all text areas from document
        IList<PageTextArea> areas = GetOwner().GetOcrConnector().RecognizeTextAreas(stream, page, options.BuildOptions());
        // Build dict for faster lookups
        Dictionary<string, GalnoRas.Parser.Templates.TemplateField> fieldMap = IndexFixedFields(GetTemplate());
        Dictionary<string, GalnoRas.Parser.Data.PageTextArea> areaMap = IndexTextAreasByText(areas);
        // Find coordinates for key fields and save them

        List<FieldMatch> connections = FindConnections(fieldMap, areaMap);
        double sumX = 0;
        double sumY = 0;
        double sumRatio = 0;
        foreach (FieldMatch connection in connections)
        {
            sumX += connection.DeltaX;
            sumY += connection.DeltaY;
            sumRatio += connection.Ratio;
        }
        // Each average is taken over every matched anchor, so one wrongly matched anchor shifts
        // all fixed fields. When no anchor matches, the identity transform is used, so fields are
        // read at their stored rectangles.
        double avgX = connections.Count == 0 ? 0 : sumX / connections.Count;
        double avgY = connections.Count == 0 ? 0 : sumY / connections.Count;
        double avgRatio = connections.Count == 0 ? 1 : sumRatio / connections.Count;

        // Find data for fixed fields using the offset of the anchor fields
        foreach (TemplateItem item in GetTemplate())
        {
            if (item is TemplateField templateField && !templateField.IsHidden && templateField.Position is TemplateFixedPosition)
            {
                // The template is scaled to this page's width. A field with no stored page width
                // keeps a factor of 1. For example, a field authored at width 600 read on a
                // 1200-wide page is doubled.
                double scaleFactorWidth = templateField.PageWidth == default ? 1 : this.page.Size.Width / templateField.PageWidth.Value;
                TemplateField scalledTemplateField = (TemplateField)templateField.Scale(scaleFactorWidth);
                // The scaled rectangle is mapped onto the page with the average anchor transform:
                // scale by avgRatio, then shift by avgX and avgY.
                Rectangle dataFieldArea = AddOffset(((TemplateFixedPosition)scalledTemplateField.Position).Rectangle, avgRatio, avgX, avgY);
                List<PageTextArea> pageTextAreas = FindNearestElements(dataFieldArea, areas);
                if (pageTextAreas.Count > 0)
                {
                    string text = CombineText(pageTextAreas);
                    // The stored rectangle is the computed field area, not the bounds of the
                    // recognized text. The page is taken from the first matched area.
                    FieldData field = new FieldData(scalledTemplateField.Name, new PageTextArea(text, pageTextAreas[0].Page, dataFieldArea), scalledTemplateField.UseUpperCaseName);
                    AddField(field);
                }
            }
        }
    }

    private static string CombineText(List<PageTextArea> areas)
    {
        if (areas.Count == 1)
        {
            return areas[0].Text;
        }
        else
        {
            // Areas are put in reading order, top to bottom and then left to right, before
            // joining. Sort reorders the caller's list in place.
            areas.Sort(TextAreaComparer.Default);
            StringBuilder sbText = new StringBuilder();
            for (int i = 0; i < areas.Count; i++)
            {
                PageTextArea area = areas[i];
                sbText.Append(area.Text);
                sbText.Append(' ');
            }
            // This drops the trailing space added after the last area. The list always has at
            // least two areas here, because the caller passes a non-empty list and the single-area
            // case returns earlier.
            sbText.Length--;
            return sbText.ToString();
        }
    }

    private static List<PageTextArea> FindNearestElements(Rectangle area, IList<PageTextArea> sources)
    {
        Rectangle item;
        List<PageTextArea> pageTextAreas = new List<PageTextArea>();
        
        foreach (PageTextArea source in sources)
        {
            item = source.Rectangle;
            double intersection = GetIntersectionArea(area, item);
            // Areas that only touch the field edge give zero and are skipped. GetIntersectionArea
            // returns 0 for edge contact, so the >= test there still counts it as overlap.
            if (intersection <= 0)
                continue;

            double recItemArea = item.Size.Width * item.Size.Height;
            // An area is kept when at least a tenth of it lies inside the field. For example, a
            // 100x20 word (area 2000) needs an overlap of 200 or more. Large areas that only graze
            // the field are left out.
            if (intersection >= recItemArea / 10)
            {
                pageTextAreas.Add(source);
            }
        }
        return pageTextAreas;
    }

    private static double GetIntersectionArea(Rectangle recFirst, Rectangle recSecond)
    {
        // Calculate coordinates of intersection area
        double xLeft1 = Math.Max(recFirst.Position.X, recSecond.Position.X);
        double xRight1 = Math.Min(recFirst.Position.X + recFirst.Size.Width, recSecond.Position.X + recSecond.Size.Width);
        double yLeft1 = Math.Max(recFirst.Position.Y, recSecond.Position.Y);
        double yRight1 = Math.Min(recFirst.Position.Y + recFirst.Size.Height, recSecond.Position.Y + recSecond.Size.Height);
        double width = xRight1 - xLeft1;
        double height =  yRight1 - yLeft1;
        // If intersection exists than calculate area
        if (width >= 0 && height >= 0)
        {
            return width*height;
        }
        return 0;
    }

    private static Rectangle AddOffset(Rectangle rectangle, double ratio, double x, double y)
    {
        // The same ratio scales both position and size, so width and height stay in proportion
        // under the anchor transform.
        return new Rectangle(new GalnoRas.Parser.Data.Point(ratio * rectangle.Position.X + x, ratio * rectangle.Position.Y + y),
                             new Size(ratio * rectangle.Size.Width, ratio * rectangle.Size.Height));
    }

    /// <summary>
    /// Build list of info about connection between text area and field
    /// </summary>
    /// <param name="fieldMap">map from field text to field</param>
    /// <param name="areaMap">map from text to text area</param>
    /// <returns>List of info about connection between text area and field</returns>
    private List<FieldMatch> FindConnections(Dictionary<string, GalnoRas.Parser.Templates.TemplateField> fieldMap, Dictionary<string, GalnoRas.Parser.Data.PageTextArea> areaMap)
    {
        List<FieldMatch> result = new List<FieldMatch>();
        GalnoRas.Parser.Templates.TemplateField rec = null;
        foreach (GalnoRas.Parser.Templates.TemplateField item in fieldMap.Values)
        {
            rec = item;
            // Anchor values used by more than one hidden field are stored as null by
            // IndexFixedFields and are ignored here.
            if (rec == null)
                continue;

            // Text found more than once on the page maps to null in areaMap, and the null check
            // below skips it. So only text that is unique on the page can serve as an anchor.
            if (!areaMap.TryGetValue(rec.Value, out GalnoRas.Parser.Data.PageTextArea text))
                continue;

            if (text == null)
                continue;
            
            double scaleFactorWidth = rec.PageWidth == default ? 1 : this.page.Size.Width / rec.PageWidth.Value;
            TemplateField scalledTemplateField = (TemplateField)rec.Scale(scaleFactorWidth);
            Rectangle fieldRec = ((TemplateFixedPosition)scalledTemplateField.Position).Rectangle;
            // Calculate how much were compressed text rectangle
            Rectangle textRec = text.Rectangle;
            // The ratio is the horizontal scale between the recognized text width and the template
            // width. For example, text 150 wide against a field 100 wide gives 1.5. The same ratio
            // is then applied to the Y axis too.
            double ratio = textRec.Size.Width / fieldRec.Size.Width;
            // Make point when both rectangle has same left top coordinate
            double x = textRec.Position.X - ratio * fieldRec.Position.X;
            double y = textRec.Position.Y - ratio * fieldRec.Position.Y;
            FieldMatch connection = new FieldMatch();
            connection.Init(scalledTemplateField, text, ratio, x, y);
            result.Add(connection);
        }

        return result;
    }

    private sealed class FieldMatch
    {
        TemplateField field;
        PageTextArea text;
        double ratio;
        double deltaX;
        double deltaY;

        public void Init(GalnoRas.Parser.Templates.TemplateField field, PageTextArea text, double ratio, double deltaX, double deltaY)
        {
            this.field = field;
            this.text = text;
            this.ratio = ratio;
            this.deltaX = deltaX;
            this.deltaY = deltaY;
        }

        /// <summary>
        /// Gets connection ratio.
        /// </summary>
        public double Ratio => this.ratio;

        /// <summary>
        /// Gets connection deltaX.
        /// </summary>
        public double DeltaX => this.deltaX;

        /// <summary>
        /// Gets connection deltaY.
        /// </summary>
        public double DeltaY => this.deltaY;
    }

    /// <summary>
    /// Comparer for text areas
    /// </summary>
    private sealed class TextAreaComparer : IComparer, IComparer<PageTextArea>
    {
        public static TextAreaComparer Default = new TextAreaComparer();

        public int Compare(PageTextArea x, PageTextArea y)
        {
            double d = x.Rectangle.Position.Y;
            int i = d.CompareTo(y.Rectangle.Position.Y);
            if (i != 0)
                return i;
            d = x.Rectangle.Position.X;
            return d.CompareTo(y.Rectangle.Position.X);
        }

        public int Compare(object x, object y)
        {
            return Compare((PageTextArea)x, (PageTextArea)y);
        }
    }

    /// <summary>
    /// Converts list of template items into dictionary where key is field text and value is field
    /// </summary>
    /// <param name="templateItems">List of template items</param>
    /// <returns>Dictionary where key is field text and value is field</returns>
    internal static Dictionary<string, GalnoRas.Parser.Templates.TemplateField> IndexFixedFields(GalnoRas.Parser.Templates.Template templateItems)
    {
        GalnoRas.Parser.Templates.TemplateField field;

        var fieldMap = new Dictionary<string, GalnoRas.Parser.Templates.TemplateField>();
        
        foreach (TemplateItem item in templateItems)
        {
            var templateField = item as GalnoRas.Parser.Templates.TemplateField;
            if (templateField != null && templateField.IsHidden && templateField.Position != null && templateField.Position is TemplateFixedPosition)
            {
                field = templateField;
                // Duplicate values are kept as a null entry rather than removed, so a third field
                // with the same value still finds the key and stays marked as a conflict.
                if (fieldMap.ContainsKey(field.Value))
                    // If there multiple fields with same value set null to indicate conflict
                    fieldMap[field.Value] = null;
                else
                    fieldMap.Add(field.Value, field);
            }
        }

        return fieldMap;
    }

    /// <summary>
    /// Converts list of text areas into dictionary where key is text of area and field is area
    /// </summary>
    /// <param name="areas">List of areas</param>
    /// <returns>Dictionary where key is text of area and field is area</returns>
    internal static Dictionary<string, PageTextArea> IndexTextAreasByText(IList<PageTextArea> areas)
    {
        var areaMap = new Dictionary<string, PageTextArea>();
        PageTextArea area;
        foreach (PageTextArea pageArea in areas)
        {
            area = pageArea;
            // This follows the same rule as IndexFixedFields: repeated text is kept as a null
            // entry so that it cannot match an anchor.
            if (areaMap.ContainsKey(area.Text))
                // More than one similar area found
                areaMap[area.Text] = null;
            else
                areaMap.Add(area.Text, area);
        }
        return areaMap;
    }

    /// <summary>
    /// Reads fields with fixed positions
    /// </summary>
    /// <param name="stream">Document stream</param>
    /// <param name="options">Parse options</param>
    private void ReadFixedPositionFields(Stream stream, OcrOptionsBuilder options)
    {
        // Searching visible Template Fields with fixed position
        Queue<GalnoRas.Parser.Templates.TemplateField> queue = new Queue<GalnoRas.Parser.Templates.TemplateField>();

        List<Rectangle> rectangles = new List<Rectangle>();

        foreach (TemplateItem item in GetTemplate())
        {
            // The item is scaled before the type test, so the queued field and its rectangle are
            // already in page coordinates.
            double scaleFactorWidth = item.PageWidth == default ? 1 : this.page.Size.Width / item.PageWidth.Value;
            if ((item.Scale(scaleFactorWidth) is GalnoRas.Parser.Templates.TemplateField templateField) && !templateField.IsHidden && 
                templateField.Position != null && templateField.Position is TemplateFixedPosition position)
            {
                // The queue order matches the order of the rectangles. Each recognized area is
                // paired with its field by dequeuing, which relies on the OCR call returning one
                // result per rectangle, in the same order.
                queue.Enqueue(templateField);
                rectangles.Add((templateField.Position as TemplateFixedPosition).Rectangle);
            }
        }

        // With no visible fixed fields, OCR is skipped entirely.
        if (rectangles.Count == 0)
            return;

        // Read fields using text areas
        foreach (PageTextArea textArea in GetOwner().GetOcrConnector().RecognizeTextAreas(stream, rectangles, null, page, options.BuildOptions()))
        {
            TemplateField field = queue.Dequeue();
            FieldData fieldTA = new FieldData(field.Name,
                                              new PageTextArea(textArea.Text, textArea.Page, textArea.Rectangle),
                                              field.UseUpperCaseName);
            AddField(fieldTA);
        }
    }

    /// <summary>
    /// Reads tables
    /// </summary>
    /// <param name="stream">Document stream</param>
    /// <param name="options">Parse options</param>
    private void ReadTables(Stream stream, OcrOptionsBuilder options)
    {
        // Searching Template Tables to search table layout
        Queue<TemplateTable> templateTables = new Queue<TemplateTable>();

        foreach (TemplateItem item in GetTemplate())
        {
            double scaleFactorWidth = item.PageWidth == default ? 1 : this.page.Size.Width / item.PageWidth.Value;
            TemplateItem templateItem = item.Scale(scaleFactorWidth);
            
            if (templateItem is TemplateTable)
                templateTables.Enqueue(templateItem as TemplateTable);
        }

        if (templateTables.Count == 0)
            return;

        // Recognize text areas on pages
        IList<PageTextArea> textAreas = GetOwner().GetOcrConnector().RecognizeTextAreas(stream, page, options.BuildOptions());
        // Without any recognized text no table can be built, so the whole step ends here.
        if (textAreas.Count == 0)
            return;

        while (templateTables.Count > 0)
        {
            // Get next template table to recognize
            TemplateTable templateTable = templateTables.Dequeue();

            // If table layout is empty then use the first layout detected by parameters
            TemplateTableLayout layout = templateTable.Layout;
            // An explicit layout takes priority. Detection from parameters is used only when no
            // layout is given, and then only the first detected layout is used.
            if (layout == null && templateTable.Parameters != null)
            {
                IList<TemplateTableLayout> layouts = TemplateTableBuilder.BuildLayouts(textAreas, new TemplateTableParameters[1]
                            {
                                templateTable.Parameters
                            });
                layout = ((layouts.Count == 0) ? null : layouts[0]);
            }

            // Skip this table if no layout was found
            if (layout == null)
                continue;

            AddField(new FieldData(templateTable.Name, 
                TableAreaBuilder.BuildTableArea(textAreas, layout), 
                templateTable.UseUpperCaseName));
        }
    }

    /// <summary>
    /// Reads barcodes
    /// </summary>
    /// <param name="stream">Document stream</param>
    /// <param name="options">Parse options</param>
    private void ReadBarcodes(Stream stream, OcrOptionsBuilder options)
    {
        Queue<TemplateBarcode> templateBarcodes = new Queue<TemplateBarcode>();

        foreach (TemplateItem item in GetTemplate())
        {
            double scaleFactorWidth = item.PageWidth == default ? 1 : this.page.Size.Width / item.PageWidth.Value;
            TemplateItem templateItem = item.Scale(scaleFactorWidth);

            if (templateItem is TemplateBarcode)
                templateBarcodes.Enqueue(templateItem as TemplateBarcode);
        }

        // read barcodes
        while (templateBarcodes.Count > 0)
        {
            // Get next template barcode to recognize
            TemplateBarcode templateBarcode = templateBarcodes.Dequeue();

            // Recognize barcode and add field with found barcode
            var barcodeOptions = new BarcodeOptions(templateBarcode.Rectangle).ToNativeOptions(options.Source().GetBarcodeMode());

            // The argument 1 passed here is not explained in the shown code. Every barcode found
            // in the template rectangle becomes a separate field, all with the same name.
            foreach (PageBarcodeArea barcodeArea in PageBarcodeEnumerator.ReadBarcodes(stream, 1,
                                     page, barcodeOptions))
                AddField(new FieldData(templateBarcode.Name, barcodeArea, templateBarcode.UseUpperCaseName));
        }
    }
}
