/*
 * Turns each ColorValue into float components and sends them to GraphicsInterop. With lighting off
 * they go as a plain value; with lighting on they become material settings for FrontAndBack. Only
 * DrawMode.aodc gets the full highlighted material. Other modes set Ambient and Diffuse, and the
 * constructor raises one warning for them.
 */
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class ShapeFormattingApplier : IVisitor 
{
	private readonly DrawMode drawMode;
	
	private readonly bool lightingEnabled;
	
	private readonly ZenbeMex.IWarningCallback warningCallback;
	
	internal ShapeFormattingApplier(DrawMode mode, bool useLighting, ZenbeMex.IWarningCallback
	 callback)
	{
		drawMode = mode;
		lightingEnabled = useLighting;
		warningCallback = callback;
		WarnIfUnsupported(); 
	}

	public void Accept(ColorValue color)
	{
		float[] components;
		components = ColorInterpolator.ahll(color); 
		if (lightingEnabled)
		{
			if (drawMode == DrawMode.aodc)
				ApplyHighlightedMaterial(components); 
			else
				ApplyMaterial(components); 
		}
		else
		{
			GraphicsInterop.beni(components); 
		}
	}

	private static void ApplyMaterial(float[] components)
	{
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Ambient, components)
		; 
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Diffuse, components)
		; 
	}

	/// <summary>
	/// Sets Specular from ColorValue.azcf, Shininess to 8, Ambient and Diffuse from the color, and
	/// Emission from ColorValue.azbo.
	/// </summary>
	private static void ApplyHighlightedMaterial(float[] components)
	{
		float[] emission;
		emission = ColorInterpolator.ahll(ColorValue.azbo); 
		float[] specular;
		specular = ColorInterpolator.ahll(ColorValue.azcf); 
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Specular, specular)
		; 
		GraphicsInterop.benh(ujt.FrontAndBack, qd.Shininess, 8f); 
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Ambient, components)
		; 
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Emission, emission)
		; 
		GraphicsInterop.beni(ujt.FrontAndBack, qd.Diffuse, components)
		; 
	}

	private void WarnIfUnsupported()
	{
		// The warning condition matches the branch in Accept that uses ApplyMaterial.
		if (lightingEnabled && drawMode != DrawMode.aodc)
			WarningDispatcher.dcsu(warningCallback, ZenbeMex.WarningType.MinorFormattingLossCategory, ZenbeMex.WarningSource.Shapes, "Shapes"
			); 
	} 
}
