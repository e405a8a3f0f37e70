/*
 * Represents a CAD ray as a start point, kept in the primary attribute set, and a direction point,
 * kept in the secondary attribute set. Write emits the entity as DXF group codes. It writes the
 * header and entity name first, then codes 10/20/30 for the start coordinates, then 11/21/31 for
 * the direction coordinates, and finally the extended data.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class CadRay : CadEntityBase3
{
	/// <summary>
	/// Fixes the entity type to RAY. All coordinates start at whatever the attribute sets default
	/// to.
	/// </summary>
	internal CadRay() : base(CadEntityTypeName.RAY, StringTable.GetString(1522674213))
	{
	}

	/// <summary>
	/// Both points are checked for null before any coordinate is copied, so a failed call leaves no
	/// partial state on the new ray.
	/// </summary>
	public CadRay(CadPoint startPoint, CadPoint directionPoint) : this()
	{
		if (startPoint == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522674219));
		}
		if (directionPoint == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522674204));
		}
		this.GetPrimaryAttributes().GetXAttribute().SetValue(startPoint.GetX());
		this.GetPrimaryAttributes().GetYAttribute().SetValue(startPoint.GetY());
		this.GetPrimaryAttributes().GetZAttribute().SetValue(startPoint.GetZ());
		this.GetSecondaryAttributes().GetXAttribute().SetValue(directionPoint.GetX());
		this.GetSecondaryAttributes().GetYAttribute().SetValue(directionPoint.GetY());
		this.GetSecondaryAttributes().GetZAttribute().SetValue(directionPoint.GetZ());
	}

	/// <summary>
	/// The header must come before the coordinate pairs, and extended data is written last, after
	/// the 31 code.
	/// </summary>
	internal override void Write(CadDxfWriter writer, StreamContainer stream)
	{
		this.WriteHeader(writer, stream, string.Empty, false);
		writer.WriteValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674213), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 10.ToString(), this.GetPrimaryAttributes().GetX(), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 20.ToString(), this.GetPrimaryAttributes().GetY(), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 30.ToString(), this.GetPrimaryAttributes().GetZ(), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 11.ToString(), this.GetSecondaryAttributes().GetX(), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 21.ToString(), this.GetSecondaryAttributes().GetY(), CadAcadVersion.NONE, 3, 1);
		writer.WriteValue(stream, 31.ToString(), this.GetSecondaryAttributes().GetZ(), CadAcadVersion.NONE, 3, 1);
		writer.WriteExtendedData(stream, this.GetExtendedData());
	}
}
