/*
 * The constructor hands the record to DimensionContextBase and keeps it, so the ReadSpecificData
 * override can read one 3D point into its AngularPoint.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AngularDimContextReader : DimensionContextBase
{
	private readonly CadAcDbAngDimObjectContextData _data;

    public AngularDimContextReader(CadAcDbAngDimObjectContextData entity, AcDbObjectType acDbObjectType, 
        DimensionData export):base(entity, acDbObjectType, export)
    {
		_data = entity;
    }

	protected override void ReadSpecificData()
	{
		Read3DPointInto(_data.AngularPoint);
	}
}
