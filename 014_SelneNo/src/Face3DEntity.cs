/*
 * Models a four-cornered 3D face entity with an edge-flags value and writes it out as group-coded
 * fields. The constructor binds each corner to its X, Y and Z group codes, registers the corners
 * and the flags property under one shared key, and sets the FACE3D mode. Accessors then read or
 * replace those fields, and CopyFrom takes them from another face. WriteContent writes them in
 * corner order, followed by the xdata.
 */
using SelneNo;

[Tag]
internal sealed partial class Face3DEntity : StyledElement
{
    #region Public Methods
    public Face3DEntity()
    {
        // Corner N uses codes 10, 20 and 30, each raised by N minus one, so corner 3 gets 12, 22
        // and 32.
        corner1 = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        this.corner2 = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.corner3 = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);

        corner4 = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);

        (corner1).SaveTo(StringDecoder.DecodeString(312961841), this);
        (this.corner2).SaveTo(StringDecoder.DecodeString(312961841), this);
        (this.corner3).SaveTo(StringDecoder.DecodeString(312961841), this);
        (corner4).SaveTo(StringDecoder.DecodeString(312961841), this);

        // The edge flags use group code 70, are optional and start at zero.
        zvt = new ShortProperty(CadGroupCode.Cad070, AttributeFlag.Optional, (short)0);

        AddEntry(StringDecoder.DecodeString(312961841), zvt);

        SetMode(DxfEntityType.FACE3D);
    }

    public short GetEdgeFlags()
    {
        return zvt.Value;
    }

    public void SetEdgeFlags(short value)
    {
        zvt.Value = value;
    }

    public Vector3D GetCorner1()
    {
        return corner1;
    }

    /// <summary>
    /// Replaces the field only; the new vector is not passed to SaveTo, so the registration done in
    /// the constructor is not repeated for it.
    /// </summary>
    public void SetCorner1(Vector3D value)
    {
        corner1 = value;
    }

    public Vector3D GetCorner4()
    {
        return corner4;
    }

    public void SetCorner4(Vector3D value)
    {
        corner4 = value;
    }

    public Vector3D GetCorner2()
    {
        return corner2;
    }

    public void SetCorner2(Vector3D value)
    {
        corner2 = value;
    }

    public Vector3D GetCorner3()
    {
        return corner3;
    }

    public void SetCorner3(Vector3D value)
    {
        corner3 = value;
    }
    #endregion


    #region Public Properties
    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.OBJ_FACE3D;
        }
    }
    #endregion


    #region Overrides
    internal override void CopyFrom(DxfObject source)
    {
        // Base state is copied first. The face fields are assigned only when the source is itself
        // a Face3DEntity; otherwise they keep their current values.
        base.CopyFrom(source);

        Face3DEntity face3DEntity = source as Face3DEntity;
        if (face3DEntity != null)
        {
            corner1 = face3DEntity.corner1;
            corner4 = face3DEntity.corner4;
            zvt = face3DEntity.zvt;
            corner2 = face3DEntity.corner2;
            corner3 = face3DEntity.corner3;
        }
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer oDStream)
    {
        //write object data
        SaveFields(writer, oDStream, StringDecoder.DecodeString(312960195), false);
        writer.WriteField(oDStream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961841), AutoCadVersion.NONE, 3, 1);

		// Each coordinate is read from the current corner fields, so values set through the
		// setters are what reach the output. Corners are written in the order 1, 2, 3, 4, whatever
		// the order the fields are declared in.
		writer.WriteField(oDStream, "10", GetCorner1().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "20", GetCorner1().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "30", GetCorner1().Z, AutoCadVersion.NONE, 3, 1);

		writer.WriteField(oDStream, "11", GetCorner2().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "21", GetCorner2().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "31", GetCorner2().Z, AutoCadVersion.NONE, 3, 1);

		writer.WriteField(oDStream, "12", GetCorner3().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "22", GetCorner3().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "32", GetCorner3().Z, AutoCadVersion.NONE, 3, 1);

		writer.WriteField(oDStream, "13", GetCorner4().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "23", GetCorner4().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(oDStream, "33", GetCorner4().Z, AutoCadVersion.NONE, 3, 1);

		// The edge flags come after the corners under code 70, and the xdata comes last.
		writer.WriteProperty(EntriesByHandle, oDStream, CadGroupCode.Cad070, GetEdgeFlags(), StringDecoder.DecodeString(312961841));
        //write common entity data
        writer.WriteXdata(oDStream, XdataContainer);
    }
    #endregion

    private Vector3D corner1;
	private Vector3D corner4;
	private Vector3D corner2;
	private Vector3D corner3;
}
