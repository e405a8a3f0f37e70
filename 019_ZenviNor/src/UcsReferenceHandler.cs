/// <summary>
/// Represents a DXF handler for VPORT table entry.
/// </summary>
internal class UcsReferenceHandler : ViewTableWriter3
{
	/// <summary>
	/// Writes the render mode as a single byte.
	/// </summary>
	protected override void WriteExtraA()
	{
		this.WriteByte((byte)this.tableObject.RenderMode);
	}

	protected override void WriteExtraC()
	{
		// Any nonzero AssociatedUcs writes a true flag followed by origin, X axis, Y axis,
		// elevation and UCS type; a null elevation or type writes its default value.
		bool flag = this.tableObject.AssociatedUcs != 0;
		this.WriteFlag(flag);
		if (flag)
		{
			this.WritePoint3D(this.tableObject.UcsOrigin);
			this.WritePoint3D(this.tableObject.UcsXaxis);
			this.WritePoint3D(this.tableObject.UcsYaxis);
			this.WriteDouble(this.tableObject.Elevation.GetValueOrDefault());
			this.WriteSmallInt(this.tableObject.UcsType.GetValueOrDefault());
		}
	}

	protected override void WriteExtraE()
	{
		// Only when AssociatedUcs equals 1 are the base UCS handle and the UCS handle added as
		// reactors, in that order, both with code 5.
		if (this.tableObject.AssociatedUcs != 1)
		{
			return;
		}
		this.GetReactors().Add(this.CreateHexHandleRecord(5, this.tableObject.UcsBaseHandle));
		this.GetReactors().Add(this.CreateHexHandleRecord(5, this.tableObject.UcsHandle));
	}
}
