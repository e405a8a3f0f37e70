/*
 * Maps integer type codes to AcDbObjectType values through one lazily created shared instance.
 * Entity codes sit below 256 and table object codes run from 256 up. Any code not in the map, such
 * as 5 or 10, yields UNUSED, and table kinds are looked up by adding 256 to their integer value.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class DwgObjectTypeMap
{
	private Dictionary<int, AcDbObjectType> objectTypes = new Dictionary<int, AcDbObjectType>();

	private static DwgObjectTypeMap instance;

	private DwgObjectTypeMap()
	{
		objectTypes.Add(1, AcDbObjectType.LINE);
		objectTypes.Add(2, AcDbObjectType.POINT);
		objectTypes.Add(3, AcDbObjectType.CIRCLE);
		objectTypes.Add(4, AcDbObjectType.SHAPE);
		objectTypes.Add(7, AcDbObjectType.TEXT);
		objectTypes.Add(8, AcDbObjectType.ARC);
		objectTypes.Add(9, AcDbObjectType.TRACE);
		objectTypes.Add(11, AcDbObjectType.SOLID);
		objectTypes.Add(12, AcDbObjectType.BLOCK);
		objectTypes.Add(13, AcDbObjectType.ENDBLK);
		objectTypes.Add(14, AcDbObjectType.INSERT);
		objectTypes.Add(15, AcDbObjectType.ATTDEF);
		objectTypes.Add(16, AcDbObjectType.ATTRIB);
		objectTypes.Add(17, AcDbObjectType.SEQEND);
		objectTypes.Add(19, AcDbObjectType.R11_COMMON_POLYLINE);
		objectTypes.Add(20, AcDbObjectType.R11_COMMON_VERTEX);
		objectTypes.Add(22, AcDbObjectType.FACE3D);
		objectTypes.Add(23, AcDbObjectType.R11_COMMON_DIMENSION);
		objectTypes.Add(24, AcDbObjectType.VIEWPORT);
		objectTypes.Add(256, AcDbObjectType.BLOCK_HEADER);
		objectTypes.Add(257, AcDbObjectType.LAYER);
		objectTypes.Add(258, AcDbObjectType.STYLE);
		objectTypes.Add(259, AcDbObjectType.LTYPE);
		objectTypes.Add(260, AcDbObjectType.VIEW);
		objectTypes.Add(261, AcDbObjectType.UCS);
		objectTypes.Add(262, AcDbObjectType.VPORT);
		objectTypes.Add(263, AcDbObjectType.APPID);
		objectTypes.Add(264, AcDbObjectType.DIMSTYLE);
		objectTypes.Add(265, AcDbObjectType.VP_ENT_HDR);
	}

	/// <summary>
	/// Creates the instance on the first call and returns that same one afterwards.
	/// </summary>
	public static DwgObjectTypeMap GetInstance()
	{
		if (instance == null)
		{
			instance = new DwgObjectTypeMap();
		}
		return instance;
	}

	public AcDbObjectType GetObjectType(int typecode)
	{
		AcDbObjectType result;
		if (objectTypes.TryGetValue(typecode, out result))
		{
			return result;
		}
		return AcDbObjectType.UNUSED;
	}

	public AcDbObjectType GetTableObjectType(SymbolTableKind objecthandlingtype)
	{
		// For a kind whose integer value is 1 this looks up 257 and returns LAYER; a value of 10
		// gives 266, which is not mapped, so the result is UNUSED.
		return GetObjectType((int)objecthandlingtype + 256);
	}
}
