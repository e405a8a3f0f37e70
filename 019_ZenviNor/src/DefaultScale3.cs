/*
 * Writes a scale that starts at 1, with 1 passed as its default, after the base fields;
 * GetDefaultScale ignores the field.
 */
using ZenviNor.FileFormats.GLB.IO;

internal sealed class DefaultScale3 : TextureTransformExtra
{
	private double? scale = 1d;

	internal override void WriteJson(ValueWriter5 serializer)
	{
		base.WriteJson(serializer);
		JsonSerializable.fvoo(serializer, ResourceStrings2.GetString(-923345482), scale, new double?(1d));
	}

	public static float GetDefaultScale()
	{
		return 1f;
	}
}
