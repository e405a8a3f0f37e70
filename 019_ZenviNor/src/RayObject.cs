/*
 * Writes a DWG RAY entity. HasExtraData emits the ray's first point, then its unit direction, as
 * 3D points and always returns true.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RayObject : EntityHandlerBase
{
	private readonly CadRay ray;

	public RayObject(BitWriter5 A_0, CadRay A_1, DimensionData A_2)
		: base(A_0, A_1, AcDbObjectType.RAY, A_2)
	{
		ray = A_1;
	}

	protected override bool HasExtraData()
	{
		WritePoint3D(ray.FirstPoint);
		WritePoint3D(ray.UnitDirectionVector);
		return true;
	}

	public override void WriteString(string A_0)
	{
		WriteStringField(A_0);
	}
}
