[Tag]
internal sealed partial class GeometryNode : StyledElement
{
	/// <summary>
	/// Five points, each created in the constructor with one X/Y/Z triple of DXF group codes and
	/// saved to this node.
	/// </summary>
	private Vector3D origin;
	private Vector3D start;
	private Vector3D handle;
	private Vector3D end;
	private Vector3D control;

	/// <summary>
	/// Every point and the scale column are registered under the same decoded string before the
	/// entity type is set to SOLID.
	/// </summary>
	public GeometryNode()
	{
		// Each triple shares its final digits across X, Y and Z, for example 12/22/32 for control
		// and 210/220/230 for origin.
		this.origin = new Vector3D(CadGroupCode.Cad210, CadGroupCode.Cad220, CadGroupCode.Cad230);
		this.origin.SaveTo(StringDecoder.DecodeString(312964393), this);
		this.start = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
		this.start.SaveTo(StringDecoder.DecodeString(312964393), this);
		this.end = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
		this.end.SaveTo(StringDecoder.DecodeString(312964393), this);
		this.control = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
		this.control.SaveTo(StringDecoder.DecodeString(312964393), this);
		this.handle = new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033);
		this.handle.SaveTo(StringDecoder.DecodeString(312964393), this);
		// Scale is held in a DoubleProperty column for group code 39 rather than in a plain field,
		// so GetScale and SetScale go through its Value.
		this.bxiy = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad039, this, StringDecoder.DecodeString(312964393));
		this.SetMode(DxfEntityType.SOLID);
	}

	public Vector3D GetOrigin()
	{
		return this.origin;
	}

	/// <summary>
	/// Setters replace the whole vector, and WriteContent reads through the getters, so the current
	/// vector is what gets written.
	/// </summary>
	public void SetOrigin(Vector3D value)
	{
		this.origin = value;
	}

	public Vector3D GetStart()
	{
		return this.start;
	}

	public void SetStart(Vector3D value)
	{
		this.start = value;
	}

	public Vector3D GetHandle()
	{
		return this.handle;
	}

	public void SetHandle(Vector3D value)
	{
		this.handle = value;
	}

	public Vector3D GetEnd()
	{
		return this.end;
	}

	public void SetEnd(Vector3D value)
	{
		this.end = value;
	}

	public double GetScale()
	{
		return this.bxiy.Value;
	}

	public void SetScale(double value)
	{
		this.bxiy.Value = value;
	}

	public Vector3D GetControl()
	{
		return this.control;
	}

	public void SetControl(Vector3D value)
	{
		this.control = value;
	}

	/// <summary>
	/// Double dispatch: the visitor receives this node through its VisitRecord76 overload.
	/// </summary>
	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
	{
		visitor.VisitRecord76(this);
	}

	/// <summary>
	/// Writes the base fields first, then a field versioned NONE, then each coordinate and the
	/// scale under its own group code, and the xdata last.
	/// </summary>
	internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
	{
		this.SaveFields(writer, stream, string.Empty, false);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964393), AutoCadVersion.NONE, 3, 1);
		// Points are written in the order start, end, control, handle, each as X then Y then Z,
		// followed by the scale and then the origin. This differs from the order used in the
		// constructor.
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad010, this.GetStart().X, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad020, this.GetStart().Y, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad030, this.GetStart().Z, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, this.GetEnd().X, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad021, this.GetEnd().Y, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad031, this.GetEnd().Z, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad012, this.GetControl().X, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad022, this.GetControl().Y, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad032, this.GetControl().Z, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad013, this.GetHandle().X, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad023, this.GetHandle().Y, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad033, this.GetHandle().Z, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad039, this.GetScale(),  StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad210, this.GetOrigin().X, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad220, this.GetOrigin().Y, StringDecoder.DecodeString(312964393));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad230, this.GetOrigin().Z, StringDecoder.DecodeString(312964393));
		writer.WriteXdata(stream, this.XdataContainer);
	}
}
