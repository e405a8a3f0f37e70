/*
 * Reads a jogged dimension: after the base dimension data it reads extra points and one double
 * straight into the CadJoggedDimension passed to the constructor.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class JoggedDimensionObject : DimensionObject
{
	private readonly CadJoggedDimension dimension;

	public JoggedDimensionObject(CadJoggedDimension dimension1, AcDbObjectType objectType, DimensionData file)
		: base(dimension1, objectType, file)
	{
		dimension = dimension1;
	}

	public override bool HasExtendedData()
	{
		// Runs the base read first; the fields below follow it in fixed stream order, and true is
		// returned whatever the base call returned.
		base.HasExtendedData();
		Read3DPointInto(dimension.CenterPoint);
		Read3DPointInto(dimension.ChordPoint);
		dimension.Unknown = ReadDoubleField();
		Read3DPointInto(dimension.OverrideCenter);
		Read3DPointInto(dimension.JogPoint);
		return true;
	}
}
