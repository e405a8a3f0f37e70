/*
 * Adapts a GradientOverlayEffect to the GradientFill2 surface. Every property reads and writes
 * straight through to the wrapped effect, so changes made through either object show in both. Only
 * Angle and Scale check their input before passing it on. Accept ignores its block.
 */
using SelneNo;

[TagAttribute]
internal sealed class GradientSourceImpl : GradientFill2
{
	private GradientOverlayEffect effect;

	public override Color Color
	{
		get
		{
			return effect.Color;
		}
		set
		{
			effect.Color = value;
		}
	}

	public override bool AlignWithLayer
	{
		get
		{
			return effect.AlignWithLayer;
		}
		set
		{
			effect.AlignWithLayer = value;
		}
	}

	public override bool Dither
	{
		get
		{
			return effect.Dither;
		}
		set
		{
			effect.Dither = value;
		}
	}

	public override bool Reverse
	{
		get
		{
			return effect.Reverse;
		}
		set
		{
			effect.Reverse = value;
		}
	}

	public override double Angle
	{
		get
		{
			return effect.GetAngle();
		}
		set
		{
			// Accepts -180 to 180 inclusive: 180 passes and 180.5 throws ResourceException2 before
			// the effect is touched. NaN fails both comparisons and reaches SetAngle.
			if (value < -180.0 || value > 180.0)
			{
				throw new ResourceException2(StringDecoder.DecodeString(312974348));
			}
			effect.SetAngle(value);
		}
	}

	public override int Scale
	{
		get
		{
			return effect.GetScale();
		}
		set
		{
			// Accepts 1 through 1000 inclusive; 0 or 1001 throws before SetScale runs.
			if (value < 1 || value > 1000)
			{
				throw new ResourceException2(StringDecoder.DecodeString(312974394));
			}
			effect.SetScale(value);
		}
	}

	public override GradientKind GradientType
	{
		get
		{
			return effect.GradientType;
		}
		set
		{
			effect.GradientType = value;
		}
	}

	public override string GradientName
	{
		get
		{
			return effect.GetGradientName();
		}
		set
		{
			effect.SetGradientName(value);
		}
	}

	/// <summary>
	/// Visiting a KeyedStreamBlock has no effect on this fill.
	/// </summary>
	public override void Accept(KeyedStreamBlock block)
	{
	}

	public override double HorizontalOffset
	{
		get
		{
			return effect.GetHorizontalOffset();
		}
		set
		{
			effect.SetHorizontalOffset(value);
		}
	}

	public override double VerticalOffset
	{
		get
		{
			return effect.GetVerticalOffset();
		}
		set
		{
			effect.SetVerticalOffset(value);
		}
	}

	/// <summary>
	/// Always Gradient, whatever the effect's GradientType is.
	/// </summary>
	public FillKind GetFillKind()
	{
		return FillKind.Gradient;
	}

	public override IGradientStop[] ColorPoints
	{
		get
		{
			return effect.GetColorPoints();
		}
		set
		{
			effect.SetColorPoints(value);
		}
	}

	public override TransparencyPoint[] TransparencyPoints
	{
		get
		{
			return effect.GetTransparencyPoints();
		}
		set
		{
			effect.SetTransparencyPoints(value);
		}
	}

	/// <summary>
	/// The effect is stored without a null check, so a null argument surfaces as
	/// NullReferenceException on first property access.
	/// </summary>
	public GradientSourceImpl(GradientOverlayEffect gradientEffect)
	{
		effect = gradientEffect;
	}
}
