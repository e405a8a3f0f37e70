/*
 * Reads a count-prefixed run of three-double records from the byte buffer passed to the
 * constructor. It turns each record into a CadPoint and appends it to a list that callers can
 * fetch or replace.
 */
#region Used Namespaces
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
#endregion

#region CadEntityReader
[Label]
internal sealed partial class CadEntityReader : BinaryBufferReader
{
	private List<CadPoint> points;

	public CadEntityReader(Byte[] parDataHex)
		: base(parDataHex)
	{
		this.SetOwner(BinaryRecordType.Point);
        points = new List<CadPoint>();
    }

	public List<CadPoint> GetEntities()
	{
		return this.points;
	}

	public void SetEntities(List<CadPoint> value)
	{
		this.points = value;
	}

    public override void Initialize()
	{
		// The record count comes first in the buffer; a zero or negative count adds no points.
		var num = this.ReadInt32();
		for (var i = 0; i < num; i++)
		{
			var entityPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
			entityPoint.GetXSource().diqg(this.ReadDouble());
			entityPoint.GetYSource().diqg(this.ReadDouble());
			entityPoint.GetZAttribute().diqg(this.ReadDouble());
			// Appends to whatever list GetEntities returns, so a list passed to SetEntities before
			// Initialize receives these points.
			this.GetEntities().Add(entityPoint);
		}
	}
}

#endregion Class CadEntityReader
