/// <summary>
/// Builds a profile whose name comes from the string table, with ColorKind2.ezmh as default and an
/// allowed set of four ColorKind2 values plus scalars 100 through 900 in steps of 100.
/// </summary>
internal sealed class CurveParameters : ProfileBase
{
	internal CurveParameters()
		: base(StringTable.cgza(1247614206), true, ColorKind2.ezmh, ConditionFactory.OfItems(new ColorKind2[] { ColorKind2.ezmh, ColorKind2.ezmp, ColorKind2.ezmq, ColorKind2.ezmr, new FieldScalar(100.0), new FieldScalar(200.0), new FieldScalar(300.0), new FieldScalar(400.0), new FieldScalar(500.0), new FieldScalar(600.0), new FieldScalar(700.0), new FieldScalar(800.0), new FieldScalar(900.0) }))
	{
	}
}
