/*
 * Create turns a TripleEntry into a Segment: bacz goes through combinedTransform and baseTransform
 * as a point (w of 1), and badb goes through inverseTransform with w of 0. Serialize lights a
 * segment through SurfaceMaterial.AccumulateLighting and keeps the alpha of brla.
 */
using System.Numerics;

internal sealed class ColorPairMapper : EntityWithItemsBase, IEntityFactory<TripleEntry, Segment>
{
	public Segment Create(TripleEntry a)
	{
		ColorRgba position = a.bacz.ToVector4(1f);
		ColorRgba transformed = ColorRgba.Transform(combinedTransform, position);
		ColorRgba baseTransformed = ColorRgba.Transform(baseTransform, position);
		ColorRgba normal = ColorRgba.Transform(inverseTransform, a.badb.ToVector4(0f));
		return new Segment(transformed, baseTransformed.ToVector3(), a.bada, normal.ToVector3());
	}

	public ColorRgba Serialize(Segment a)
	{
		return SurfaceMaterial.AccumulateLighting(EntityItems, a.brla.ToVector3(), a.EndValue.SafeNormalized(), a.StartValue, Placement).ToVector4(a.brla.Alpha);
	}
}
