[TagAttribute]
internal partial class VertexRecord : CadEntity, ICurveSettings, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner {
    /// <summary>
    /// Point exposed through GetCurveType and SetCurveType; its X, Y and Z are written under
    /// Cad010, Cad020 and Cad030.
    /// </summary>
    private Vector3D location;
    /// <summary>
    /// Written under Cad050.
    /// </summary>
    private double tension;
    /// <summary>
    /// Written under Cad041.
    /// </summary>
    private double bias;
    /// <summary>
    /// Written under Cad070; endIndex follows under Cad071.
    /// </summary>
    private short startIndex;
    private short endIndex;
    /// <summary>
    /// stepX, stepY and offsetX are written under Cad072, Cad073 and Cad074.
    /// </summary>
    private short stepX;
    private short stepY;
    private short offsetX;
    /// <summary>
    /// Written under Cad040.
    /// </summary>
    private double scale;
    /// <summary>
    /// Written under Cad091, and only when it is non-zero.
    /// </summary>
    private int sampleCount;

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D GetCurveType() => this.location;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCurveType(Vector3D value) => this.location = value;

    [System.Runtime.CompilerServices.SpecialName]
    public double GetTension() => this.tension;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTension(double value) => this.tension = value;

    [System.Runtime.CompilerServices.SpecialName]
    public double GetBias() => this.bias;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBias(double value) => this.bias = value;

    [System.Runtime.CompilerServices.SpecialName]
    public short GetStartIndex() => this.startIndex;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStartIndex(short value) => this.startIndex = value;

    [System.Runtime.CompilerServices.SpecialName]
    public short GetEndIndex() => this.endIndex;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEndIndex(short value) => this.endIndex = value;

    [System.Runtime.CompilerServices.SpecialName]
    public short GetStepX() => this.stepX;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStepX(short value) => this.stepX = value;

    [System.Runtime.CompilerServices.SpecialName]
    public short GetStepY() => this.stepY;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStepY(short value) => this.stepY = value;

    [System.Runtime.CompilerServices.SpecialName]
    public short GetOffsetX() => this.offsetX;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffsetX(short value) => this.offsetX = value;

    [System.Runtime.CompilerServices.SpecialName]
    public double GetScale() => this.scale;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value) => this.scale = value;

    [System.Runtime.CompilerServices.SpecialName]
    public int GetSampleCount() => this.sampleCount;

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSampleCount(int value) => this.sampleCount = value;

    /// <summary>
    /// Opacity is backed by the akgu field, which WriteAttributes reads through Value for Cad042.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public DoubleProperty get_Opacity() => this.akgu;

    [System.Runtime.CompilerServices.SpecialName]
    public void set_Opacity(DoubleProperty value) => this.akgu = value;

    /// <summary>
    /// Reports the DXF entity type as VERTEX.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override DxfEntityType Mode() => DxfEntityType.VERTEX;

    /// <summary>
    /// Starts the point at a default Vector3D and fills opacity with the column that ColumnFactory
    /// creates for Cad042. This gives WriteAttributes a DoubleProperty to read even if no setter
    /// was called.
    /// </summary>
    public VertexRecord() {
        this.SetCurveType(new Vector3D());
        this.set_Opacity((DoubleProperty)(object)ColumnFactory.CreateColumn(CadGroupCode.Cad042));
    }

    internal void WriteAttributes(DocumentWriter writer, SelneNo.StreamContainer resources) {
        // Every value is passed with AutoCadVersion.NONE and the same trailing arguments 3 and 1.
        writer.WriteValue(resources, CadGroupCode.Cad010, this.GetCurveType().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad020, this.GetCurveType().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad030, this.GetCurveType().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad040, this.GetScale(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad041, this.GetBias(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad042, this.get_Opacity().Value, AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad070, this.GetStartIndex(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad050, this.GetTension(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad071, this.GetEndIndex(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad072, this.GetStepX(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad073, this.GetStepY(), AutoCadVersion.NONE, 3, 1);
        writer.WriteValue(resources, CadGroupCode.Cad074, this.GetOffsetX(), AutoCadVersion.NONE, 3, 1);
        // A zero sample count leaves Cad091 out entirely, so readers see no sample count rather
        // than a zero.
        if (this.GetSampleCount() == 0)
            return;
        writer.WriteValue(resources, CadGroupCode.Cad091, this.GetSampleCount(), AutoCadVersion.NONE, 3, 1);
    }

    internal override void WriteBody(DocumentWriter writer, SelneNo.StreamContainer resources) {
        // Writes the shared properties with an empty string and false. It then adds the "dxf"
        // field "TRUSTEDSOLID", tagged for Version1012.
        this.WriteProperties(writer, resources, string.Empty, false);
        writer.WriteField(resources, "dxf", "TRUSTEDSOLID", AutoCadVersion.Version1012, 3, 1);
    }
}
