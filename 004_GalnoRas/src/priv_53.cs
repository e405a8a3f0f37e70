/// <summary>
/// Holds a set of document-processing helpers: a point-list path used in annotation geometry, a
/// stroke outliner that turns stroked shapes into filled ones, an XMP root-element reader, a
/// media-query list parsed from CSS tokens, a zip-entry adapter, a stream base, a typed value
/// factory, a spreadsheet save job whose page-by-page write is refused, and a page-swap handler
/// that always throws. StrokeOutlineBuilder carries the main data path. It is passed to a
/// geometry's Paint as a visitor, and its Visit methods replace each point path with left and right
/// edges offset from the path's points. PointPath hands itself to such visitors through Draw, and
/// its point list may be shared with whoever supplied it. The other classes stand alone, each
/// wrapping one object or answering one request.
/// </summary>
internal sealed class PointPath : DrawingElement
{
    /// <summary>
    /// Point list that the path reads and edits in place. When the path is built by the (source,
    /// false) constructor, this is the caller's own list, so changes show on both sides.
    /// </summary>
    private readonly PointFList points;

    /// <summary>
    /// Builds the list from the integer alone. Clone and BuildOutline use this form and then add
    /// points: Clone passes the source count and BuildOutline passes 0.
    /// </summary>
    public PointPath(int point0)
    {
        points = new PointFList(point0);
    }

    public PointPath(System.Drawing.PointF point0, System.Drawing.PointF point1)
    {
        points = new PointFList(2);
        GetPoints().Add(point0);
        GetPoints().Add(point1);
    }

    /// <summary>
    /// Reads arr as interleaved x,y pairs, so {1,2,3,4} gives (1,2) and (3,4). An odd-length array
    /// drops its last value because num is Length / 2 rounded down. An empty array gives an empty
    /// path.
    /// </summary>
    public PointPath(float[] arr)
    {
        var num = arr.Length / 2;
        points = new PointFList(num);
        for (var i = 0; i < num; i++)
        {
            GetPoints().Add(new System.Drawing.PointF(arr[i * 2], arr[(i * 2) + 1]));
        }
    }

    /// <summary>
    /// With copy false, the path keeps source itself rather than a new list.
    /// </summary>
    public PointPath(PointFList source, bool copy)
    {
        points = (!copy) ? source : new PointFList(source);
    }

    public PointPath(System.Drawing.PointF[] array, bool flag)
    {
        points = new PointFList(array, flag);
    }

    public override void Draw(IAnnotationSink visitor)
    {
        visitor.Visit(this);
    }

    public override void DrawTo(TransformMatrix matrix)
    {
        // Hands the stored point list to the matrix's TransformPoints. No new path is made.
        matrix.TransformPoints(GetPoints());
    }

    public override System.Drawing.PointF StartPoint()
    {
        // An empty path returns PointF.Empty instead of throwing. A one-point path returns the
        // same point from StartPoint and EndPoint.
        if (GetPoints().GetCount() == 0)
        {
            return System.Drawing.PointF.Empty;
        }

        return GetPoints()[0];
    }

    public override System.Drawing.PointF EndPoint()
    {
        if (GetPoints().GetCount() == 0)
        {
            return System.Drawing.PointF.Empty;
        }

        return GetPoints()[GetPoints().GetCount() - 1];
    }

    public void SetClosed(bool closed)
    {
        // The orientation is compared with the flag, so true leaves the points counterclockwise
        // and false leaves them clockwise. The list is reversed only when the two disagree.
        if (closed != GeometryHelpers.IsCounterClockwise(GetPoints()))
        {
            GetPoints().Reverse();
        }
    }

    /// <summary>
    /// Deletes a point when it is approximately equal to the one after it, so only the last point
    /// of each near-duplicate run survives. With closed true, the last point is also compared with
    /// the first, wrapping around. With closed false, the loop stops once only two points remain.
    /// </summary>
    public void RemoveRedundantPoints(bool closed)
    {
        for (var i = 0;
             (closed && i < GetPoints().GetCount())
             || (!closed && i < GetPoints().GetCount() - 1 && GetPoints().GetCount() > 2);)
        {
            // Example, closed [A, B, B2, A2] with B≈B2 and A2≈A: B is removed at i=1, then at i=2
            // the last point A2 is compared with index 0 and removed, leaving [A, B2].
            var num = (i < GetPoints().GetCount() - 1) ? i + 1 : 0;
            var current = GetPoints()[i];
            var next = GetPoints()[num];
            if (!GeometryHelpers.AreApproximatelyEqual(current, next))
            {
                i++;
                continue;
            }

            // i is not advanced after a removal, so the point that slid into slot i is compared
            // next.
            GetPoints().RemoveAt(i);
        }
    }

    public bool ContainsPoint(System.Drawing.PointF point0)
    {
        // Tests point0 against the polygon formed by the stored points, with the third argument
        // left null.
        return GeometryHelpers.IsPointInPolygon(point0, this.GetPoints(), null);
    }

    public override void Reset()
    {
        // Reset only reverses the point order, the same flip SetClosed makes when the orientation
        // does not match.
        GetPoints().Reverse();
    }

    /// <summary>
    /// Copies each point into a new list, so the clone and this path can be edited separately.
    /// PointF is a struct, so the coordinates themselves are copied.
    /// </summary>
    public override DrawingElement Clone()
    {
        var copy = new PointPath(GetPoints().GetCount());
        for (var i = 0; i < GetPoints().GetCount(); i++)
        {
            copy.GetPoints().Add(this.GetPoints()[i]);
        }

        return copy;
    }

    public PointFList GetPoints()
    {
        return points;
    }
}
internal sealed class XmpDocumentReader : ProviderBase, IXmpReader2
{
    public bool CanRead(System.Xml.XmlDocument xmlDocument)
    {
        // True only when FindXmpMetaElement finds a single x:xmpmeta element in the expected
        // namespace.
        return this.FindXmpMetaElement(xmlDocument) != null;
    }

    /// <summary>
    /// Returns null when no single matching element exists, rather than throwing. Otherwise it
    /// builds an XmpMeta holding only the root element's attributes, not its child content.
    /// </summary>
    public GalnoRas.Metadata.Standards.Xmp.XmpMeta Read(System.Xml.XmlDocument xmlDocument)
    {
        var xmlElement = this.FindXmpMetaElement(xmlDocument);
        if (xmlElement == null)
        {
            return null;
        }

        if (xmlElement.NamespaceURI != "adobe:ns:meta/")
        {
            throw new GalnoRas.Metadata.Exceptions.XmpException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "XmpMeta does not contain correct uri. XMP: {0}", xmlDocument.InnerXml));
        }

        var xmpMeta = new GalnoRas.Metadata.Standards.Xmp.XmpMeta();
        if (xmlElement.HasAttributes)
        {
            foreach (System.Xml.XmlAttribute attribute in xmlElement.Attributes)
            {
                // attribute.Name is the qualified name, so a prefixed attribute is stored with its
                // prefix.
                xmpMeta.SetAttribute(attribute.Name, attribute.Value);
            }
        }

        return xmpMeta;
    }

    /// <summary>
    /// Throws ArgumentNullException for a null document but returns null for every other mismatch.
    /// </summary>
    private System.Xml.XmlElement FindXmpMetaElement(System.Xml.XmlDocument xmlDocument)
    {
        System.Xml.XmlElement xmlElement = null;

        if (xmlDocument == null)
        {
            throw new System.ArgumentNullException("xmlDocument");
        }

        // The lookup uses the qualified name, so an element in the same namespace under a
        // different prefix is not found.
        System.Xml.XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("x:xmpmeta");

        // Zero matches and two or more matches are both treated as having no XMP root.
        if (elementsByTagName.Count != 1)
        {
            return null;
        }

        if (elementsByTagName[0] is System.Xml.XmlElement)
        {
            xmlElement = (System.Xml.XmlElement)elementsByTagName[0];
        }

        if (xmlElement == null)
        {
            return null;
        }

        if (xmlElement.NamespaceURI != "adobe:ns:meta/")
        {
            return null;
        }

        return xmlElement;
    }
}
/// <summary>
/// Base for streams that wrap another stream and carry an integer option set at construction and
/// read back through GetOption.
/// </summary>
internal abstract class StreamBase : ReadOnlyStreamBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected readonly System.IO.Stream innerStream;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int option;

    internal StreamBase(System.IO.Stream stream, int num)
    {
        innerStream = stream;
        option = num;
    }

    internal virtual int GetOption()
    {
        return option;
    }

    /// <summary>
    /// Turns the byte-order mark on or off when the wrapped stream is a ByteOrderMarkStream. For
    /// any other stream the call does nothing.
    /// </summary>
    protected virtual void ApplyWriteOption(bool bool0)
    {
        if (innerStream is ByteOrderMarkStream)
        {
            ((ByteOrderMarkStream)(object)innerStream).SetBomEnabled(bool0);
        }
    }
}
/// <summary>
/// Chooses a TypeMapping subclass according to which of the two values are non-null.
/// </summary>
internal static class TypedValueFactory
{
    internal static TypeMapping Create(System.Type type, object error0)
    {
        return Create(type, error0, (object)null);
    }

    internal static TypeMapping Create(System.Type type, object error0, object error1)
    {
        return CreateCore(type, error0, error1);
    }

    /// <summary>
    /// Checks run from most to least specific: both set gives ObjectPairWrapper, only error0 gives
    /// ValueWrapper, only error1 gives ObjectValueWrapper, and neither gives a plain TypeMapping.
    /// For example, Create(t, x) passes error1 as null and so yields a ValueWrapper.
    /// </summary>
    private static TypeMapping CreateCore(System.Type type, object error0, object error1)
    {
        if (error0 != null && error1 != null)
        {
            return new ObjectPairWrapper(type, error0, error1);
        }

        if (error0 != null)
        {
            return new ValueWrapper(type, error0);
        }

        if (error1 != null)
        {
            return new ObjectValueWrapper(type, error1);
        }

        return new TypeMapping(type);
    }

    private class ObjectValueWrapper : TypeMapping
    {
        private readonly object value;

        internal ObjectValueWrapper(System.Type type, object error0)
            : base(type)
        {
            value = error0;
        }
    }

    private sealed class ValueWrapper : TypeMapping
    {
        private readonly object value;

        internal ValueWrapper(System.Type type, object error0)
            : base(type)
        {
            value = error0;
        }
    }

    private sealed class ObjectPairWrapper : ObjectValueWrapper
    {
        private readonly object firstValue;

        /// <summary>
        /// error1 goes to the base class's value field and error0 to firstValue, the reverse of
        /// their argument order.
        /// </summary>
        internal ObjectPairWrapper(System.Type type, object error0, object error1)
            : base(type, error1)
        {
            firstValue = error0;
        }
    }
}
internal sealed class SpreadsheetSaveConverter : ConversionJob
{
    private readonly ImageToWordConverter converter;

    public SpreadsheetSaveConverter(ConverterOptions filterOptions)
        : base(filterOptions)
    {
        // The converter is built once, when the job is created, from the job's output settings and
        // options.
        converter = new ImageToWordConverter(GetOutputSettings(), GetQuavaLioptions());
    }

    /// <summary>
    /// Lists the supported source and target type pairs. They are built by PairFileTypes from the
    /// types ImageLoader7 can load and the ten spreadsheet targets below.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType,
                    GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = PairFileTypes(ImageLoader7.CanLoad, new[]
    {
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xls,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsx,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsm,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsb,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Csv,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Ods,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltx,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltm,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Garvira,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlam
    });

    protected override void WriteOutputPage(IConvertibleDocument loader, System.IO.Stream outputStream, int pageNumber,
        System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        // Page-by-page output is always refused, whatever the page number.
        throw new System.NotSupportedException("Saving psd by page is not supported.");
    }
}
internal sealed class PageSwapUnsupportedHandler : IStreamTransform2
{
    /// <summary>
    /// Never swaps anything: every call throws, with a message naming the type taken from
    /// documentInfo's payload. inputDocument is not read.
    /// </summary>
    public System.IO.Stream SwapFirstAndLastSlide(
        System.IO.Stream inputDocument, PageSize2 documentInfo)
    {
        string msg = "Requested swap pages operation for '{0}' document type is not supported";
        throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(msg, documentInfo.GetPayload()));
    }
}
/// <summary>
/// List of media queries that rejects null in every member that takes an item or sets a value, and
/// that compares collections by their items rather than by reference.
/// </summary>
internal sealed class ValueCollection2 : System.Collections.Generic.IList<MediaQuery>,
    System.Collections.Generic.ICollection<MediaQuery>,
    System.Collections.Generic.IEnumerable<MediaQuery>,
    System.Collections.IEnumerable,
    System.IEquatable<ValueCollection2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<MediaQuery> items;

    public ValueCollection2()
    {
        items = new System.Collections.Generic.List<MediaQuery>();
    }

    public System.Collections.Generic.IEnumerator<MediaQuery> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(MediaQuery item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("item");
        }

        items.Add(item);
    }

    public void Clear()
    {
        items.Clear();
    }

    public bool Contains(MediaQuery item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("item");
        }

        return items.Contains(item);
    }

    public void CopyTo(MediaQuery[] array, int arrayIndex)
    {
        items.CopyTo(array, arrayIndex);
    }

    public bool Remove(MediaQuery item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("item");
        }

        return items.Remove(item);
    }

    public int Count
    {
        get { return items.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public int IndexOf(MediaQuery item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("item");
        }

        return items.IndexOf(item);
    }

    public void Insert(int index, MediaQuery item)
    {
        if (item == null)
        {
            throw new System.ArgumentNullException("item");
        }

        items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public MediaQuery this[int index]
    {
        get { return items[index]; }
        set
        {
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }

            items[index] = value;
        }
    }

    public override string ToString()
    {
        // Joins the queries with ", ". The last query is appended after the loop, so no trailing
        // separator appears, and an empty list appends nothing.
        var sb = StringBuilderPool2.Rent();
        for (var i = 0; i < items.Count - 1; i++)
        {
            var other = items[i];
            sb.Append(other.ToString());
            sb.Append(", ");
        }

        if (items.Count > 0)
        {
            sb.Append(items[items.Count - 1].ToString());
        }

        return StringBuilderPool2.Return(sb);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj as ValueCollection2);
    }

    public bool Equals(ValueCollection2 other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// The same reference, including two nulls, counts as equal, while a single null does not. A
    /// count mismatch fails fast before the item comparison.
    /// </summary>
    public static bool AreEqual(ValueCollection2 first, ValueCollection2 second)
    {
        if (first == second)
        {
            return true;
        }

        if (first == null || second == null)
        {
            return false;
        }

        if (first.Count != second.Count)
        {
            return false;
        }

        return CollectionExtensions.ContainsSameItems(first, second);
    }

    /// <summary>
    /// Null or empty input returns null rather than an empty collection. Whitespace tokens become
    /// single spaces, each comma closes the current query, and any other token adds its text. For
    /// example, screen, space, and, space, (color), comma, space, print yields "screen and (color)"
    /// and "print".
    /// </summary>
    public static ValueCollection2 ParseTokens(System.Collections.Generic.List<ComponentValue> list0)
    {
        if (CollectionExtensions.IsNullOrEmpty(list0))
        {
            return null;
        }

        var result = new ValueCollection2();
        var sb = StringBuilderPool2.Rent();
        for (var i = 0; i < list0.Count; i++)
        {
            var value = list0[i];
            if (value.ReadContentType() == ComponentValueType.PreservedToken && value.GetPreservedToken().GetTokenType() == CssTokenType.WhitespaceToken)
            {
                sb.Append(' ');
            }
            else if (value.ReadContentType() == ComponentValueType.PreservedToken && value.GetPreservedToken().GetTokenType() == CssTokenType.CommaToken)
            {
                // Trim drops the spaces left around commas. A comma with nothing before it still
                // adds a query, with empty text.
                var query = new MediaQuery(sb.ToString().Trim());
                result.Add(query);
                // The builder is cleared rather than returned, so the same pooled builder serves
                // the next query.
                StringBuilderUtils2.Clear(sb);
            }
            else
            {
                sb.Append(value.ToString());
            }
        }

        // A trailing comma leaves the builder empty, so no extra query is added. In both branches
        // the builder goes back to the pool exactly once.
        if (!StringBuilderUtils2.IsEmpty(sb))
        {
            var lastQuery = new MediaQuery(StringBuilderPool2.Return(sb).Trim());
            result.Add(lastQuery);
        }
        else
        {
            StringBuilderPool2.Return(sb);
        }

        return result;
    }
}
/// <summary>
/// Exposes a zip archive entry through IFileInfo, reading every property from the wrapped entry at
/// call time.
/// </summary>
internal sealed class ArchiveEntryWrapper : IFileInfo
{
    private Aspose.Zip.ArchiveEntry entry;

    internal ArchiveEntryWrapper(Aspose.Zip.ArchiveEntry zipEntry)
    {
        SetEntry(zipEntry);
    }

    internal Aspose.Zip.ArchiveEntry GetEntry()
    {
        return entry;
    }

    private void SetEntry(Aspose.Zip.ArchiveEntry zipEntry)
    {
        entry = zipEntry;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string FileName()
    {
        return GetEntry().Name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string FilePath()
    {
        // The path is taken from the entry's name, which holds its full path in the archive.
        return GetEntry().Name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.DateTime Modified()
    {
        return GetEntry().ModificationTime;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long Size()
    {
        // The entry's sizes are cast to long for the interface.
        return (long)GetEntry().UncompressedSize;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long CompressedSize()
    {
        return (long)GetEntry().CompressedSize;
    }

    public System.IO.Stream OpenStream()
    {
        // Opens the entry's content, passing null to Open.
        return GetEntry().Open(null);
    }

    /// <summary>
    /// Only drops this wrapper's reference to the entry; the archive itself is not touched.
    /// Afterwards GetEntry returns null.
    /// </summary>
    public void Delete()
    {
        if (GetEntry() != null)
        {
            SetEntry(null);
        }
    }
}
/// <summary>
/// Visitor that replaces each point path of a stroked shape with the outline of its stroke.
/// </summary>
internal sealed class StrokeOutlineBuilder : IAnnotationSink
{
    /// <summary>
    /// Per-run state. ApplyOutline creates a new builder for each shape, so these fields never
    /// carry over between shapes.
    /// </summary>
    private PathBuilder pathBuilder;

    private PathFigure currentFigure;

    private float strokeWidth;

    /// <summary>
    /// A shape with no style is returned unchanged. Otherwise its geometry is painted into this
    /// visitor, and the result is a new shape from the collected figures with no stroke and the old
    /// stroke brush as its fill, so the outline keeps the stroke's colour.
    /// </summary>
    public static AnnotationShape ApplyOutline(AnnotationShape prm0)
    {
        if (prm0.GetStyle() == null)
        {
            return prm0;
        }

        var builder = new StrokeOutlineBuilder();
        builder.pathBuilder = new PathBuilder();
        builder.strokeWidth = prm0.GetStyle().Width();

        prm0.GetGeometry().Paint((IAnnotationSink)builder);
        var result = new AnnotationShape(builder.pathBuilder);
        result.SetStyle(null);
        result.SetFill(prm0.GetStyle().Brush());

        return result;
    }

    void IAnnotationSink.Visit(PathFigure figure)
    {
        // Starts a new figure that copies only the closed flag. Visit(PointPath) reads
        // currentFigure, so a figure visit must come before any path visit.
        currentFigure = new PathFigure();
        currentFigure.SetClosed(figure.IsClosed());
    }

    void IAnnotationSink.Visit(PointPath path)
    {
        foreach (var item in BuildOutline(path, currentFigure.IsClosed()))
        {
            currentFigure.GetSegments().Add(item);
        }
    }

    /// <summary>
    /// Bezier segments add nothing to the outline.
    /// </summary>
    void IAnnotationSink.Visit(BezierSegment segment)
    {
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        // Stores the figure built since the last Visit(PathFigure). The figure argument is not
        // read.
        pathBuilder.Segments().Add(currentFigure);
    }

    /// <summary>
    /// Walks the points once, offsets each segment by half the width to either side, and joins
    /// consecutive offset lines at their intersections. An open path needs at least two points
    /// because the first step reads index 1. Closed figures use a near-zero width of 0.01 instead
    /// of the stroke width.
    /// </summary>
    private System.Collections.Generic.List<PointPath> BuildOutline(PointPath path, bool closed)
    {
        System.Drawing.PointF[] leftPoint;
        System.Drawing.PointF[] rightPoint;
        System.Drawing.PointF nextPoint;

        float width = closed ? 0.01f : strokeWidth;
        var leftPath = new PointPath(0);
        var rightPath = new PointPath(0);
        int index = 0;
        var previousPoint = System.Drawing.PointF.Empty;
        var currentPoint = System.Drawing.PointF.Empty;
        var previousOffset = 0f;
        for (; index < path.GetPoints().GetCount(); index++)
        {
            if (index == 0)
            {
                // At the start of a closed path, the last point precedes the first, wrapping
                // around. An open path instead puts the point at index 1 in that role.
                previousPoint = closed ? path.GetPoints()[path.GetPoints().GetCount() - 1] : path.GetPoints()[1];
                currentPoint = path.GetPoints()[0];
            }

            if (index == path.GetPoints().GetCount() - 1)
            {
                // At the end, a closed path wraps to the first point, while an open path looks
                // back at the point before the last.
                nextPoint = closed ? path.GetPoints()[0] : path.GetPoints()[index - 1];
            }
            else
            {
                nextPoint = path.GetPoints()[index + 1];
            }

            // The wrap-around joints of a closed path are exempt from the miter limit below.
            var skipLimit = closed && (index == 0 || index == path.GetPoints().GetCount() - 1);
            // offset is half the width, signed by GetDirectionSign, so the left and right edges
            // stay on consistent sides whichever way a segment runs. At an open path's last point,
            // the incoming segment sets the sign.
            float offset = ((index == path.GetPoints().GetCount() - 1) && !closed ? GetDirectionSign(previousPoint, currentPoint) : GetDirectionSign(currentPoint, nextPoint)) * width / 2f;
            if (index == 0)
            {
                previousOffset = GetDirectionSign(previousPoint, currentPoint) * width / 2f;
            }

            var line = new Line2(currentPoint, nextPoint);
            var previousLine = new Line2(previousPoint, currentPoint);
            Line2 leftLine = line.OffsetBy(offset);
            Line2 rightLine = line.OffsetBy(-offset);
            leftPoint = new System.Drawing.PointF[1];
            rightPoint = new System.Drawing.PointF[1];
            // When this segment and the previous one lie on one line, their offset lines never
            // cross. The edge points then come from a perpendicular through the current point
            // instead.
            if (Line2.IsCoincident(line, previousLine))
            {
                Line2 perpendicular = line.Perpendicular(currentPoint);
                Line2.Intersect(perpendicular, leftLine, leftPoint);
                Line2.Intersect(perpendicular, rightLine, rightPoint);
            }
            else
            {
                Line2 previousLeft = previousLine.OffsetBy(previousOffset);
                Line2 previousRight = previousLine.OffsetBy(-previousOffset);
                Line2.Intersect(previousLeft, leftLine, leftPoint);
                Line2.Intersect(previousRight, rightLine, rightPoint);
            }

            // Miter limit: if the joint's left and right points are more than 30 times the width
            // apart, as at a sharp turn, both are pulled back onto a line through the current
            // point. With width 2 the cut-off is 60.
            if (!skipLimit && GeometryHelpers.GetDistance(rightPoint[0], leftPoint[0]) > width * 30f)
            {
                var joinLine = new Line2(rightPoint[0], leftPoint[0]);
                var cutLine = joinLine.Perpendicular(currentPoint);
                Line2.Intersect(cutLine, leftLine, leftPoint);
                Line2.Intersect(cutLine, rightLine, rightPoint);
            }

            leftPath.GetPoints().Add(leftPoint[0]);
            rightPath.GetPoints().Add(rightPoint[0]);
            // Slides the window forward so that nextPoint becomes the current point for the next
            // index, and this offset becomes the previous one.
            previousPoint = currentPoint;
            currentPoint = nextPoint;
            previousOffset = offset;
        }

        var list = new System.Collections.Generic.List<PointPath>();
        // A closed figure yields the outer edge and the reversed inner edge as two paths. An open
        // path reverses the right edge and appends it to the left, so one path runs out along one
        // side and back along the other.
        if (closed)
        {
            list.Add(leftPath);
            rightPath.GetPoints().Reverse();
            list.Add(rightPath);

            return list;
        }

        rightPath.GetPoints().Reverse();
        leftPath.GetPoints().AddRange(rightPath.GetPoints());
        list.Add(leftPath);

        return list;
    }

    /// <summary>
    /// Returns -1 when the first point lies at a greater X, or at the same X with a smaller Y;
    /// otherwise it returns 1, including for equal points. For example, (2,0),(1,0) gives -1,
    /// (1,0),(1,5) gives -1 and (0,0),(1,0) gives 1.
    /// </summary>
    private static int GetDirectionSign(System.Drawing.PointF pointF0, System.Drawing.PointF pointF1)
    {
        if (pointF0.X > pointF1.X || (pointF0.X == pointF1.X && pointF0.Y < pointF1.Y))
        {
            return -1;
        }

        return 1;
    }
}
