/*
 * Exposes a StrokeEffect through IRenderSettings by forwarding each getter and setter to the
 * wrapped effect, so changes apply to that effect directly. The pairs do not match by name:
 * visibility maps to Smooth2, color to alignment, width to thickness, enabled to antialiasing and
 * cap to fill data.
 */
using System;

[LabelAttribute]
internal sealed class StrokeWrapper : IRenderSettings
{
	private readonly StrokeEffect stroke;

	internal StrokeWrapper(IBitmapRenderer effect)
	{
		// Any effect whose tag is not Stroke is rejected before the cast.
		if (effect.GetTag() != LayerEffect.Stroke)
		{
			throw new Exception(StringTable.GetString(1522725406));
		}
		stroke = (StrokeEffect)effect;
	}

public bool IsVisible()
	{
		return stroke.GetSmooth2();
	}

public void SetVisible(bool value)
	{
		stroke.SetSmooth2(value);
	}

public ClipMode GetColor()
	{
		return stroke.GetAlignment();
	}

public void SetColor(ClipMode value)
	{
		stroke.SetAlignment(value);
	}

public int GetWidth()
	{
		return stroke.GetThickness();
	}

public void SetWidth(int value)
	{
		stroke.SetThickness(value);
	}

public BlendMode GetQuality()
	{
		return stroke.GetQuality();
	}

public void SetQuality(BlendMode value)
	{
		stroke.SetQuality(value);
	}

public bool GetEnabled()
	{
		return stroke.GetUseAntialias();
	}

public void SetEnabled(bool value)
	{
		stroke.SetUseAntialias(value);
	}

public ObservableItem GetCap()
	{
		return stroke.GetFillData();
	}

public void SetCap(ObservableItem value)
	{
		stroke.SetFillData(value);
	}

public byte GetOpacity()
	{
		return stroke.GetOpacity();
	}

public void SetOpacity(byte value)
	{
		stroke.SetOpacity(value);
	}
}
