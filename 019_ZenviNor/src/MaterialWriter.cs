/*
 * Reads a material object from a DWG bit stream into a CadMaterial. ReadBody consumes the fields
 * in fixed stream order and uses ReadMaterialColor and ReadMaterialMap for the composite parts. It
 * then calls the ReadExtra hook and ReadTail for the trailing handles. ReadCommonData later adds
 * the filled material to the document's object table.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class MaterialWriter : DwgObjectReader
{
    protected readonly CadMaterial material;
    /// <summary>
    /// Recorded in ReadBody and checked in ReadTail to decide whether a hard owner handle follows.
    /// </summary>
    private bool noXDictionary;

    public MaterialWriter(CadMaterial cadMaterial, AcDbObjectType dxfType, DimensionData acDbFile)
        : base(cadMaterial, dxfType, acDbFile)
    {
        this.material = cadMaterial;
    }

    public override void ReadBody()
    {
        this.material.ObjectHandle = this.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        this.ReadExtendedData(this.material.XdataContainer);
        this.GetHelpReader().ReadReserved();
        this.material.Numreactors = this.ReadInt();
        this.noXDictionary = this.GetHelpReader().ReadXDictionaryMissing();
        this.material.StorageFlag = this.GetHelpReader().ReadStorageFlag();
        this.material.MaterialName = this.ReadText();
        this.material.Description = this.ReadText();
        this.material.AmbientColor = this.ReadMaterialColor();
        this.material.DiffuseColor = this.ReadMaterialColor();
        this.material.DiffuseMap = this.ReadMaterialMap();
        this.material.SpecularColor = this.ReadMaterialColor();
        this.material.SpecularMap = this.ReadMaterialMap();
        this.material.SpecularGlossFactor = this.ReadDoubleField();
        this.material.ReflectionMap = this.ReadMaterialMap();
        this.material.OpacityPercent = this.ReadDoubleField();
        this.material.OpacityMap = this.ReadMaterialMap();
        this.material.BumpMap = this.ReadMaterialMap();
        this.material.RefractionIndex = this.ReadDoubleField();
        this.material.RefractionMap = this.ReadMaterialMap();
        // ReadExtra is an empty hook here; subclasses can read further fields before the handles.
        this.ReadExtra();
        this.ReadTail();
    }

    public override void ReadCommonData(CadDocument2 semanticDocument)
    {
        semanticDocument.GetObjectTable().Add(this.material);
    }

    internal override string ReadText()
    {
        // Text fields in this object are read as labels.
        return this.ReadLabel();
    }

    protected override void ReadTail()
    {
        // With fewer than 24 bits left, no handles are read: at bit 980 of a 1000-bit stream, 980
        // > 976, so the method returns.
        if (this.GetPosition() > this.GetStream().GetBitLength() - 24)
        {
            return;
        }

        this.material.SoftOwner = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        // Exactly Numreactors handles follow the soft owner, using the count read in ReadBody.
        for (int i = 0; i < material.Numreactors; i++)
        {
            this.material.Reactors.Add(this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        if (!this.noXDictionary)
        {
            this.material.HardOwner = this.ComputeRelativeHandle(this.ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }
    }

    protected virtual void ReadExtra()
    {
    }

    private CadMaterialColor ReadMaterialColor()
    {
        var color = new CadMaterialColor();
        color.Method = (CadMaterialColorMethod)this.ReadByteValue();
        color.Factor = this.ReadDoubleField();
        // Only the Override method carries an explicit colour value in the stream; other methods
        // leave Value unset.
        if (color.Method == CadMaterialColorMethod.Override)
        {
            color.Value = this.ReadInt();
        }

        return color;
    }

    private CadMaterialMap ReadMaterialMap()
    {
        var map = new CadMaterialMap();
        map.BlendFactor = this.ReadDoubleField();
        map.Projection = (CadMaterialMapProjection)this.ReadByteValue();
        map.Tiling = (CadMaterialMapTiling)this.ReadByteValue();
        map.AutoTransform = (CadMaterialMapAutoTransform)this.ReadByteValue();

        // The number of matrix doubles read equals the entry count of
        // CadMaterialMap.IdentityMatrix.
        for (int i = 0; i < CadMaterialMap.IdentityMatrix.Count; i++)
        {
            map.TransformMatrix.Add(this.ReadDoubleField());
        }

        map.Source = (CadMaterialMapSource)this.ReadByteValue();
        // A file name is present only when the map source is File.
        if (map.Source == CadMaterialMapSource.File)
        {
            map.FileName = this.ReadText();
        }

        return map;
    }
}
