/// <summary>
/// Collects data from one record per Walk call by dispatching on the record kind through five
/// switches. Each switch casts the record's data to the type tied to that kind and adds a value to
/// Output, Output.Geometry() or References. WalkCommon always runs. The geometry, sizes, values and
/// references switches run in that order, and only when their flag is set. In these switches each
/// kind appears in at most one of them, and kinds that none of them lists are ignored.
/// </summary>
internal sealed class NodeWalker : RecordVisitorBase {
    /// <summary>
    /// Fixed at construction; Walk reads them for every record.
    /// </summary>
    readonly bool walkGeometry;
    readonly bool walkSizes;
    readonly bool walkValues;
    readonly bool walkReferences;

    /// <summary>
    /// Enables all four optional groups.
    /// </summary>
    public NodeWalker(IWalkerContext context)
        : this(context, true, true, true, true) {
    }

    public NodeWalker(IWalkerContext context, bool geometry, bool sizes, bool values, bool references) : base(context, false) {
        // Sizes implies geometry: passing geometry false with sizes true still walks geometry
        // records.
        this.walkGeometry = geometry || sizes;
        this.walkSizes = sizes;
        this.walkValues = values;
        this.walkReferences = references;
    }

    public void Walk(RecordHeader5 record) {
        // Runs for every record, whatever the flags.
        WalkCommon(record);

        if (walkGeometry) {
            WalkGeometry(record);
        }

        if (walkSizes) {
            WalkSizes(record);
        }

        if (walkValues) {
            WalkValues(record);
        }

        if (walkReferences) {
            WalkReferences(record);
        }
    }

    private void WalkValues(RecordHeader5 record) {
        // In each case the cast must match what the record holds for that kind; otherwise it
        // throws InvalidCastException.
        switch (record.GetKind()) {
            case MessageKind.NAME: {
                NameRecord item = (NameRecord)record.GetData();
                Output.Add(item.GetName());
                break;
            }
            case MessageKind.STRING: {
                StringRecord item = (StringRecord)record.GetData();
                Output.Add(item.GetText());
                break;
            }
            case MessageKind.TIME: {
                ContextHolder2 item = (ContextHolder2)record.GetData();
                Output.Append(item.GetContext());
                break;
            }
            case MessageKind.FILETIME: {
                FileTimeRecord item = (FileTimeRecord)record.GetData();
                Output.Add(item.GetTime());
                break;
            }
            case MessageKind.REAL:
                // The short value is widened to int before AppendValue.
                Output.AppendValue((int)((ShortRecord)record.GetData()).GetValue());
                break;
            case MessageKind.DATE: {
                DateRecord item = (DateRecord)record.GetData();
                Output.Add(item.GetDate());
                break;
            }
            case MessageKind.ARRAY: {
                ArrayRecord item = (ArrayRecord)record.GetData();
                Output.Add(item.GetItems());
                break;
            }
            case MessageKind.TABLE: {
                TableRecord item = (TableRecord)record.GetData();
                Output.Add(item.GetTable());
                break;
            }
            case MessageKind.GRAPH: {
                GraphRecord item = (GraphRecord)record.GetData();
                Output.Add(item.GetGraph());
                break;
            }
            case MessageKind.CMD:
            // Both kinds go through WalkLayout, which adds nothing while the layout state is
            // disabled.
            case MessageKind.STYLE: {
                LayoutRecord item = (LayoutRecord)record.GetData();
                WalkLayout(item);
                break;
            }
        }
    }

    private void WalkReferences(RecordHeader5 record) {
        switch (record.GetKind()) {
            case MessageKind.RECEIVE:
            case MessageKind.REF:
            case MessageKind.ACCESS:
            case MessageKind.LINK:
            case MessageKind.ANCHOR:
            case MessageKind.TARGET:
            // All seven kinds carry a ReferenceRecord whose reference goes to References.
            case MessageKind.XREF: {
                ReferenceRecord item = (ReferenceRecord)record.GetData();
                References.Add(item.GetReference());
                break;
            }
            case MessageKind.TYPE: {
                UInt16Payload item = (UInt16Payload)record.GetData();
                // Unlike the other cases here, TYPE writes to Output, not References.
                Output.Append((int)item.GetValue());
                break;
            }
            case MessageKind.UNDEFINED: {
                KeyRecord item = (KeyRecord)record.GetData();
                // UNDEFINED stores its key, cast to int, in References.
                References.Add((int)item.GetKey());
                break;
            }
        }
    }

    private void WalkSizes(RecordHeader5 record) {
        switch (record.GetKind()) {
            case MessageKind.DICT: {
                MeasuredSizeNode item = (MeasuredSizeNode)record.GetData();
                Output.Append(item.GetMeasuredSize());
                break;
            }
            case MessageKind.VECTOR: {
                VectorRecord item = (VectorRecord)record.GetData();
                Output.Append(item.GetLength());
                break;
            }
            case MessageKind.MAT: {
                MatrixRecord item = (MatrixRecord)record.GetData();
                Output.Add(item.GetMatrix());
                break;
            }
            case MessageKind.VIDEO: {
                ShortValueRecord item = (ShortValueRecord)record.GetData();
                // VIDEO resolves its value to a clip region in the store through WalkClip.
                WalkClip(item);
                break;
            }
        }
    }

    private void WalkGeometry(RecordHeader5 record) {
        switch (record.GetKind()) {
            case MessageKind.FALSE: {
                PointRecord item = (PointRecord)record.GetData();
                // Points, frames, rectangles and resolved values use AddItem; ARRAYBUF, SWFVAR and
                // H5VM3 use AddSize, POLY uses AddPolygon and FONT3 uses AddFont.
                Output.Geometry().AddItem(item.GetPoint());
                break;
            }
            case MessageKind.FRAME: {
                FrameRecord item = (FrameRecord)record.GetData();
                Output.Geometry().AddItem(item.GetFrame());
                break;
            }
            case MessageKind.RECT: {
                RectRecord item = (RectRecord)record.GetData();
                Output.Geometry().AddItem(item.GetRect());
                break;
            }
            case MessageKind.POLY: {
                PolygonRecord item = (PolygonRecord)record.GetData();
                Output.Geometry().AddPolygon(item.GetPolygon());
                break;
            }
            case MessageKind.OBJECT: {
                ResolvedValueHolder item = (ResolvedValueHolder)record.GetData();
                Output.Geometry().AddItem(item.ResolvedValue());
                break;
            }
            case MessageKind.ARRAYBUF: {
                PositionHolder item = (PositionHolder)record.GetData();
                Output.Geometry().AddSize(item.GetPosition());
                break;
            }
            case MessageKind.SWFVAR: {
                MeasuredBox item = (MeasuredBox)record.GetData();
                Output.Geometry().AddSize(item.GetSize());
                break;
            }
            case MessageKind.FONT3: {
                FontRecord item = (FontRecord)record.GetData();
                Output.Geometry().AddFont(item.GetFont());
                break;
            }
            case MessageKind.H5VM3: {
                ScopedContext item = (ScopedContext)record.GetData();
                Output.Geometry().AddSize(item.GetContext());
                break;
            }
        }
    }

    private void WalkCommon(RecordHeader5 record) {
        switch (record.GetKind()) {
            case MessageKind.ARG: {
                // ARG carries no data that is read here, so Append is called without arguments.
                Output.Append();
                break;
            }
            case MessageKind.STG: {
                ShortFieldReader item = (ShortFieldReader)record.GetData();
                Output.Add(item.GetValue());
                break;
            }
        }
    }

    private void WalkLayout(LayoutRecord record) {
        if (LayoutState().IsEnabled()) {
            // Lays the record out for the current page and passes that page's index in the page
            // list, the scale narrowed to float, and the settings' flags and mode.
            LayoutResult result = record.Layout(LayoutState().CurrentPage, LayoutState().GetPages().IndexOf(LayoutState().CurrentPage), (float)LayoutState().GetScale(), Settings().GetFlags(), Settings().GetOptions().GetMode());
            // The bounds are mapped through the layout transform before they are added.
            Output.Add(GeometryUtil.Transform(LayoutState().GetTransform(), result.GetBounds()));
        }
    }

    private void WalkClip(ShortValueRecord record) {
        // If the entry is missing or is not a ClipRegion, as yields null and nothing is added.
        ClipRegion region = Store().Find(record.Value()) as ClipRegion;

        if (region == null) {
            return;
        }

        ExpressionNode node = ExpressionNode.Empty();

        for (int i = 0; i < region.GetRects().GetCount(); i++) {
            // Keeps the node that each Append returns, so one node is built from all the
            // rectangles in order, starting from Empty; a region with no rectangles adds the empty
            // node.
            node = node.Append(region.GetRects()[i]);
        }

        Output.Add(node, ValueKind.Region);
    }
}
