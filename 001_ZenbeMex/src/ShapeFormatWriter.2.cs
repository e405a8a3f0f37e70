/*
 * Applies a color to shared rendering state, either as the plain current color or as front-face
 * material properties when lighting is on. The constructor reports one minor formatting-loss
 * warning when lighting is enabled with a non-metal material, so the warning comes once per writer
 * rather than once per color. Visit normalizes the color to a float array and then takes one of
 * three paths. Without lighting it calls SetColor. With lighting and Metal, it sets white
 * specular, shininess 8, black emission, and the color as ambient and diffuse. Any other material
 * sets only ambient and diffuse.
 */
using ZenbeMex;

internal sealed class ShapeFormatWriter : INodeVisitor3
{
	private readonly SectionStart2 material;

	private readonly bool useLighting;

	private readonly IWarningCallback warningCallback;

	internal ShapeFormatWriter(SectionStart2 material, bool useLighting, IWarningCallback warningCallback)
	{
		this.material = material;
		this.useLighting = useLighting;
		this.warningCallback = warningCallback;
		WarnIfMaterialUnsupported();
	}

	public void Visit(ColorValue2 color)
	{
		float[] components = ColorMath.ToNormalizedArray(color);
		if (useLighting)
		{
			if (material == SectionStart2.Metal)
			{
				ApplyMetalMaterial(components);
				return;
			}
			ApplyMaterial(components);
			return;
		}
		SharedResourceState.SetColor(components);
	}

	private static void ApplyMaterial(float[] components)
	{
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Ambient, components);
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Diffuse, components);
	}

	private static void ApplyMetalMaterial(float[] components)
	{
		float[] emission = ColorMath.ToNormalizedArray(ColorValue2.Black);
		float[] specular = ColorMath.ToNormalizedArray(ColorValue2.White);
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Specular, specular);
		SharedResourceState.SetMaterialValue(GlCapability.Front, MaterialParameter.Shininess, 8f);
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Ambient, components);
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Emission, emission);
		SharedResourceState.SetMaterial(GlCapability.Front, MaterialParameter.Diffuse, components);
	}

	private void WarnIfMaterialUnsupported()
	{
		if (useLighting && material != SectionStart2.Metal)
		{
			WarningReporter2.Warn(warningCallback, WarningType.MinorFormattingLossCategory, WarningSource.Shapes, StringTable2.Lookup(-2076760797));
		}
	}
}
