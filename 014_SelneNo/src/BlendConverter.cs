/// <summary>
/// Copies a library blend's factor and position arrays into new arrays on a fresh GDI+ Blend, so
/// later edits to either blend leave the other unchanged.
/// </summary>
[SingleUseAttribute]
internal static class BlendConverter
{
	[SingleUseAttribute]
	public static System.Drawing.Drawing2D.Blend ToGdiBlend(SelneNo.Blend blend)
	{
		var geBlend = new System.Drawing.Drawing2D.Blend();
		geBlend.Factors = new float[blend.Factors.Length];
		geBlend.Positions = new float[blend.Positions.Length];

		System.Array.Copy(blend.Factors, geBlend.Factors, blend.Factors.Length);
		System.Array.Copy(blend.Positions, geBlend.Positions, blend.Positions.Length);

		return geBlend;
	}
}
