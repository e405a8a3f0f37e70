/// <summary>
/// Models a layout record as a set of columns, each bound to a CAD group code, with typed get and
/// set pairs over them. The constructor tags the object with ObjectType.LAYOUT and creates every
/// column and point or vector binding up front, so no getter ever sees an unassigned field. Scalar
/// accessors read and write the Value of their property object, while binding setters go through
/// bqkf with a ref to the field. CopyFrom runs the base copy first and then takes all eighteen
/// fields from another DwgLayoutRecord.
/// </summary>
[TagAttribute]
sealed class DwgLayoutRecord : ShapeSettings3
{
    /// <summary>
    /// Each field is assigned once in the constructor and afterwards only by its setter or by
    /// CopyFrom; the getters return the stored object itself.
    /// </summary>
    StringProperty title, label, name, note, description2, path;
    ShortProperty style, count, mode;
    DoubleProperty scale;
    BindablePoint leftBinding, rightBinding;
    Vector3D xBinding, yBinding, zBinding, uBinding, vBinding, wBinding;

    public DwgLayoutRecord()
    {
        SetStyleRef(ObjectType.LAYOUT);
        // ColumnFactory returns a general type, so each result is cast to the property type of its
        // field; a group code paired with the wrong property type fails at this cast.
        title = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312960731));
        style = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312960731));
        count = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312960731));
        // Points take an X and a Y code ten apart (Cad010 with Cad020), and the vectors below add
        // a Z code ten further on, for example Cad012, Cad022 and Cad032 for xBinding.
        leftBinding = new BindablePoint(CadGroupCode.Cad010, CadGroupCode.Cad020);
        rightBinding = new BindablePoint(CadGroupCode.Cad011, CadGroupCode.Cad021);
        xBinding = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        yBinding = new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034);
        zBinding = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);
        // Bindings are attached to this object only through SaveTo, called after all five are
        // built; the last three vectors follow the same build-then-SaveTo order after the scale
        // column.
        leftBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        rightBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        xBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        yBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        zBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        scale = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad146, this, StringDecoder.DecodeString(312960731));
        uBinding = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);
        vBinding = new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036);
        wBinding = new Vector3D(CadGroupCode.Cad017, CadGroupCode.Cad027, CadGroupCode.Cad037);
        uBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        vBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        wBinding.SaveTo(StringDecoder.DecodeString(312960731), this);
        // Registration follows statement order rather than group-code order: Cad333 for path is
        // registered after Cad345 and Cad346.
        mode = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, this, StringDecoder.DecodeString(312960731));
        label = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, this, StringDecoder.DecodeString(312960731));
        name = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad331, this, StringDecoder.DecodeString(312960731));
        note = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad345, this, StringDecoder.DecodeString(312960731));
        description2 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad346, this, StringDecoder.DecodeString(312960731));
        path = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad333, this, StringDecoder.DecodeString(312960731));
    }

    public string GetTitle() => this.title.Value;
    public void SetTitle(string value) { this.title.Value = value; }

    /// <summary>
    /// Style and mode are stored as shorts, and these accessors cast to and from the enum with no
    /// range check, so any stored short comes back as a DrawingStyle even when no member has that
    /// value.
    /// </summary>
    public DrawingStyle GetStyle() => (DrawingStyle)this.style.Value;
    public void SetStyle(DrawingStyle value) { this.style.Value = (short)value; }

    public short GetCount() => this.count.Value;
    public void SetCount(short value) { this.count.Value = value; }

    public BindablePoint GetLeftBinding() => this.leftBinding;
    /// <summary>
    /// The scalar setters change the Value inside the existing property, but the binding setters
    /// hand bqkf the field by ref, which lets it reassign the binding object itself.
    /// </summary>
    public void SetLeftBinding(BindablePoint value) { bqkf(ref leftBinding, value, StringDecoder.DecodeString(312960731)); }

    public BindablePoint GetRightBinding() => this.rightBinding;
    public void SetRightBinding(BindablePoint value) { bqkf(ref rightBinding, value, StringDecoder.DecodeString(312960731)); }

    public Vector3D GetXBinding() => this.xBinding;
    public void SetXBinding(Vector3D value) { bqkf(ref xBinding, value, StringDecoder.DecodeString(312960731)); }

    public Vector3D GetYBinding() => this.yBinding;
    public void SetYBinding(Vector3D value) { bqkf(ref yBinding, value, StringDecoder.DecodeString(312960731)); }

    public Vector3D GetZBinding() => this.zBinding;
    public void SetZBinding(Vector3D value) { bqkf(ref zBinding, value, StringDecoder.DecodeString(312960731)); }

    public double GetScale() => this.scale.Value;
    public void SetScale(double value) { this.scale.Value = value; }

    public Vector3D GetUBinding() => this.uBinding;
    public void SetUBinding(Vector3D value) { bqkf(ref uBinding, value, StringDecoder.DecodeString(312960731)); }

    public Vector3D GetVBinding() => this.vBinding;
    public void SetVBinding(Vector3D value) { bqkf(ref vBinding, value, StringDecoder.DecodeString(312960731)); }

    public Vector3D GetWBinding() => this.wBinding;
    public void SetWBinding(Vector3D value) { bqkf(ref wBinding, value, StringDecoder.DecodeString(312960731)); }

    public DrawingMode GetMode() => (DrawingMode)this.mode.Value;
    public void SetMode(DrawingMode value) { this.mode.Value = (short)value; }

    public string GetLabel() => this.label.Value;
    public void SetLabel(string value) { this.label.Value = value; }

    public string GetName() => this.name.Value;
    public void SetName(string value) { this.name.Value = value; }

    public string GetNote() => this.note.Value;
    public void SetNote(string value) { this.note.Value = value; }

    public string GetDescription2() => this.description2.Value;
    public void SetDescription2(string value) { this.description2.Value = value; }

    public string GetPath() => this.path.Value;
    public void SetPath(string value) { this.path.Value = value; }

    /// <inheritdoc />
    public override DwgObjectKind2 DwgObjectType => DwgObjectKind2.Layout;

    /// <inheritdoc />
    internal override void CopyFrom(DxfObject from)
    {
        base.CopyFrom(from);
        // Runs only when the source is a DwgLayoutRecord; any other DxfObject gets just the base
        // copy.
        if (from is DwgLayoutRecord f)
        {
            // Fields are assigned directly from the source rather than through the Set methods, so
            // bqkf is not called for the bindings during a copy.
            title = f.title;
            style = f.style;
            count = f.count;
            leftBinding = f.leftBinding;
            rightBinding = f.rightBinding;
            xBinding = f.xBinding;
            yBinding = f.yBinding;
            zBinding = f.zBinding;
            scale = f.scale;
            uBinding = f.uBinding;
            vBinding = f.vBinding;
            wBinding = f.wBinding;
            mode = f.mode;
            label = f.label;
            name = f.name;
            note = f.note;
            description2 = f.description2;
            path = f.path;
        }
    }
}
