[Tag]
internal sealed partial class TableObject : StyledElement {
    /// <summary>
    /// Two grids of three group codes each: 11/21/31 for primary and 10/20/30 for secondary. Each
    /// is registered in the constructor and written as its X binding, Y binding and backing value.
    /// </summary>
    private Vector3D primaryGrid;
    private Vector3D secondaryGrid;
    /// <summary>
    /// Entries start empty and are written after all brush lists, each one through WriteEntry.
    /// </summary>
    private System.Collections.Generic.List<AttributeDispatcher> entries;
    /// <summary>
    /// Sets the ACAD_TABLE mode, then creates each property through ColumnFactory for this object
    /// with its group code and one of two decoded names. The header and secondary grid get the name
    /// that WriteContent uses for its first subclass marker, and every other property gets the
    /// second.
    /// </summary>
    public TableObject() {
        SetMode(DxfEntityType.ACAD_TABLE);
        this.entries = new System.Collections.Generic.List<AttributeDispatcher>();
        // Casting through object only changes the static type, so a factory result of another type
        // throws InvalidCastException at this point.
        this.footer = (ShortProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.header = (StringProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject)this, StringDecoder.DecodeString(312961132));
        this.secondaryGrid = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        // SaveTo registers the grid with this object under the same name as the header.
        this.secondaryGrid.SaveTo(StringDecoder.DecodeString(312961132), this);
        this.legend = (StringProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.note = (StringProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.primaryGrid = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        // The grid is reached through GetPrimaryGrid, which returns the field assigned just above.
        GetPrimaryGrid().SaveTo(StringDecoder.DecodeString(312961116), this);
        this.title = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.caption = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.subtitle = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.leftEdge = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.rightEdge = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.topEdge = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.bottomEdge = (IntProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad096, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.background = (DoubleProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject)this, StringDecoder.DecodeString(312961116));
        this.border = (DoubleProperty)(object)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject)this, StringDecoder.DecodeString(312961116));
        // All three brush lists start empty, so a new table writes no brush fields until items are
        // added.
        this.brushes = new System.Collections.Generic.List<DoubleProperty>();
        this.extraBrushes = new System.Collections.Generic.List<DoubleProperty>();
        this.overflowBrushes = new System.Collections.Generic.List<DoubleProperty>();
        // Children start as an empty list.
        SetChildren(new System.Collections.Generic.List<StringProperty>());
    }
    /// <summary>
    /// These getters return the live lists, so adding to them changes what WriteContent writes.
    /// </summary>
    public System.Collections.Generic.List<AttributeDispatcher> GetEntries() {
        return this.entries;
    }
    /// <summary>
    /// A replacement list must not be null, because WriteContent loops over it with foreach.
    /// </summary>
    public void SetEntries(System.Collections.Generic.List<AttributeDispatcher> value) {
        this.entries = value;
    }
    public System.Collections.Generic.List<DoubleProperty> GetBrushes() {
        return this.brushes;
    }
    public void SetBrushes(System.Collections.Generic.List<DoubleProperty> value) {
        this.brushes = value;
    }
    /// <summary>
    /// Each setter here replaces the property object that WriteContent will write.
    /// </summary>
    public DoubleProperty GetBackground() {
        return this.background;
    }
    public void SetBackground(DoubleProperty value) {
        this.background = value;
    }
    public DoubleProperty GetBorder() {
        return this.border;
    }
    public void SetBorder(DoubleProperty value) {
        this.border = value;
    }
    public StringProperty GetHeader() {
        return this.header;
    }
    public void SetHeader(StringProperty value) {
        this.header = value;
    }
    public IntProperty GetTitle() {
        return this.title;
    }
    public void SetTitle(IntProperty value) {
        this.title = value;
    }
    public IntProperty GetLeftEdge() {
        return this.leftEdge;
    }
    public void SetLeftEdge(IntProperty value) {
        this.leftEdge = value;
    }
    public IntProperty GetRightEdge() {
        return this.rightEdge;
    }
    public void SetRightEdge(IntProperty value) {
        this.rightEdge = value;
    }
    public IntProperty GetTopEdge() {
        return this.topEdge;
    }
    public void SetTopEdge(IntProperty value) {
        this.topEdge = value;
    }
    public IntProperty GetBottomEdge() {
        return this.bottomEdge;
    }
    public void SetBottomEdge(IntProperty value) {
        this.bottomEdge = value;
    }
    /// <summary>
    /// Secondary grid, codes 10/20/30, written right after the header under the first marker.
    /// </summary>
    public Vector3D GetSecondaryGrid() {
        return this.secondaryGrid;
    }
    public void SetSecondaryGrid(Vector3D value) {
        this.secondaryGrid = value;
    }
    public IntProperty GetSubtitle() {
        return this.subtitle;
    }
    public void SetSubtitle(IntProperty value) {
        this.subtitle = value;
    }
    public IntProperty GetCaption() {
        return this.caption;
    }
    public void SetCaption(IntProperty value) {
        this.caption = value;
    }
    public StringProperty GetNote() {
        return this.note;
    }
    public void SetNote(StringProperty value) {
        this.note = value;
    }
    public StringProperty GetLegend() {
        return this.legend;
    }
    public void SetLegend(StringProperty value) {
        this.legend = value;
    }
    public ShortProperty GetFooter() {
        return this.footer;
    }
    public void SetFooter(ShortProperty value) {
        this.footer = value;
    }
    public System.Collections.Generic.List<StringProperty> GetChildren() {
        return this.children;
    }
    public void SetChildren(System.Collections.Generic.List<StringProperty> value) {
        this.children = value;
    }
    /// <summary>
    /// Returns the same caption property as GetCaption.
    /// </summary>
    internal IntProperty GetPrimaryCaption() {
        return this.caption;
    }
    /// <summary>
    /// Returns the same subtitle property as GetSubtitle.
    /// </summary>
    internal IntProperty GetAltSubtitle() {
        return this.subtitle;
    }
    internal System.Collections.Generic.List<DoubleProperty> GetExtraBrushes() {
        return this.extraBrushes;
    }
    internal System.Collections.Generic.List<DoubleProperty> GetOverflowBrushes() {
        return this.overflowBrushes;
    }
    /// <summary>
    /// Primary grid, codes 11/21/31, written after the note in WriteContent.
    /// </summary>
    internal Vector3D GetPrimaryGrid() {
        return this.primaryGrid;
    }
    /// <summary>
    /// Double dispatch: the visitor's VisitRecord79 receives this table.
    /// </summary>
    internal override void Accept(RecordVisitor visitor) {
        visitor.VisitRecord79(this);
    }
    /// <summary>
    /// Writes base fields first, then a subclass marker with the header and secondary grid, then a
    /// second marker with the remaining properties, brushes and entries, and finally xdata. The
    /// stream order is exactly the call order, which differs from the order of registration in the
    /// constructor; for example, title follows the primary grid here.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream) {
        // DXF group code 100 marks a subclass, and it is passed here as the field's code text
        // "100".
        int subclassCode = 100;
        SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, subclassCode.ToString(), StringDecoder.DecodeString(312961132), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, GetHeader());
        writer.WriteOptional(stream, GetSecondaryGrid().GetXBinding());
        writer.WriteOptional(stream, GetSecondaryGrid().GetYBinding());
        writer.WriteOptional(stream, GetSecondaryGrid().GetBackingValue());
        // Second marker, carrying the name shared by every property registered with the second
        // string.
        writer.WriteField(stream, subclassCode.ToString(), StringDecoder.DecodeString(312961116), AutoCadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, GetFooter());
        writer.WriteOptional(stream, GetLegend());
        writer.WriteOptional(stream, GetNote());
        writer.WriteOptional(stream, GetPrimaryGrid().GetXBinding());
        writer.WriteOptional(stream, GetPrimaryGrid().GetYBinding());
        writer.WriteOptional(stream, GetPrimaryGrid().GetBackingValue());
        writer.WriteOptional(stream, GetTitle());
        writer.WriteOptional(stream, GetCaption());
        writer.WriteOptional(stream, GetSubtitle());
        writer.WriteOptional(stream, GetLeftEdge());
        writer.WriteOptional(stream, GetRightEdge());
        writer.WriteOptional(stream, GetTopEdge());
        writer.WriteOptional(stream, GetBottomEdge());
        writer.WriteOptional(stream, GetBackground());
        writer.WriteOptional(stream, GetBorder());
        // Brush lists are written in the order brushes, extra, overflow, each in list order.
        foreach (var brush in GetBrushes()) {
            writer.WriteOptional(stream, brush);
        }
        foreach (var brush in GetExtraBrushes()) {
            writer.WriteOptional(stream, brush);
        }
        foreach (var brush in GetOverflowBrushes()) {
            writer.WriteOptional(stream, brush);
        }
        foreach (AttributeDispatcher entry in GetEntries()) {
            WriteEntry(entry, writer, stream);
        }
        // Extended data closes the record, after every entry.
        writer.WriteXdata(stream, this.XdataContainer);
    }
    /// <summary>
    /// Writes an entry's 36 attributes in a fixed order. The sequence of calls, not the numbers in
    /// the getter names, sets the output order, so handler 20 comes before 19 and sink 11 comes
    /// after handler 39.
    /// </summary>
    private void WriteEntry(AttributeDispatcher entry, DocumentWriter writer, SelneNo.StreamContainer stream) {
        writer.WriteOptional(stream, entry.GetAttributeHandler1());
        writer.WriteOptional(stream, entry.GetAttributeHandler2());
        writer.WriteOptional(stream, entry.GetAttributeHandler3());
        writer.WriteOptional(stream, entry.GetAttributeHandler4());
        writer.WriteOptional(stream, entry.GetAttributeHandler5());
        writer.WriteOptional(stream, entry.GetAttributeHandler6());
        writer.WriteOptional(stream, entry.GetFallbackAttributeHandler7());
        writer.WriteOptional(stream, entry.GetAttributeHandler8());
        writer.WriteOptional(stream, entry.GetAttributeHandler9());
        writer.WriteOptional(stream, entry.GetAttributeSink10());
        writer.WriteOptional(stream, entry.GetAttributeHandler20());
        writer.WriteOptional(stream, entry.GetLookupAttributeHandler19());
        writer.WriteOptional(stream, entry.GetAttributeHandler21());
        writer.WriteOptional(stream, entry.GetAttributeHandler22());
        writer.WriteOptional(stream, entry.GetAttributeHandler23());
        writer.WriteOptional(stream, entry.GetAttributeHandler24());
        writer.WriteOptional(stream, entry.GetAttributeHandler25());
        writer.WriteOptional(stream, entry.GetAttributeHandler26());
        writer.WriteOptional(stream, entry.GetAttributeHandler27());
        writer.WriteOptional(stream, entry.GetAttributeHandler28());
        writer.WriteOptional(stream, entry.GetAttributeHandler29());
        writer.WriteOptional(stream, entry.GetAttributeHandler30());
        writer.WriteOptional(stream, entry.GetAttributeHandler31());
        writer.WriteOptional(stream, entry.GetAttributeHandler32());
        writer.WriteOptional(stream, entry.GetAttributeHandler33());
        writer.WriteOptional(stream, entry.GetAttributeHandler34());
        writer.WriteOptional(stream, entry.GetAttributeHandler35());
        writer.WriteOptional(stream, entry.GetAttributeHandler36());
        writer.WriteOptional(stream, entry.GetAttributeSink37());
        writer.WriteOptional(stream, entry.GetAttributeHandler38());
        writer.WriteOptional(stream, entry.GetAttributeHandler39());
        writer.WriteOptional(stream, entry.GetAttributeSink11());
        writer.WriteOptional(stream, entry.GetAttributeHandler40());
        writer.WriteOptional(stream, entry.GetAttributeSink17());
        writer.WriteOptional(stream, entry.GetAttributeSink41());
        writer.WriteOptional(stream, entry.GetAttributeSink42());
    }
}
