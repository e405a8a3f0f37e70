/*
 * Base for brushes whose kind is fixed at construction. ToString switches on that kind, casts to
 * the subclass it implies, and formats that subclass's colors, points or pattern with a resource
 * format string. If the kind does not match the object's actual class, the result is an empty
 * string. A kind outside the five handled values throws ArgumentOutOfRangeException.
 */
using System;

[Serializable]
public abstract class Brush3
{
	private readonly BrushType3 kind;

	protected Brush3(BrushType3 kind)
	{
		this.kind = kind;
	}

	public static Brush3 CreateDefault()
	{
		return new SolidFill(ArgbColor3.Transparent);
	}

	public BrushType3 GetKind()
	{
		return kind;
	}

	public override string ToString()
	{
		string text = string.Empty;
		switch (GetKind())
		{
			case BrushType3.Solid:
			{
				SolidFill solid = this as SolidFill;
				if (solid != null)
				{
					text = string.Format(ResourceStrings2.GetString(-923575212), solid.GetShape());
				}
				break;
			}
			case BrushType3.Hatch:
			{
				HatchEntityAdapter hatch = this as HatchEntityAdapter;
				if (hatch != null)
				{
					text = string.Format(ResourceStrings2.GetString(-923575245), hatch.GetPrimaryBoundary(), hatch.GetSecondaryBoundary(), hatch.GetPattern());
				}
				break;
			}
			case BrushType3.Texture:
			{
				// The texture case formats a string with no arguments, so no texture data appears
				// in the text.
				if (this is TextureData)
				{
					text = string.Format(ResourceStrings2.GetString(-923574834));
				}
				break;
			}
			case BrushType3.LinearGradient:
			{
				LinearGradientFill linear = this as LinearGradientFill;
				if (linear != null)
				{
					text = string.Format(ResourceStrings2.GetString(-923574823), new object[4] { linear.GetStartColor(), linear.GetStartPoint(), linear.GetEndColor(), linear.GetEndPoint() });
				}
				break;
			}
			case BrushType3.PathGradient:
			{
				PathGradientFill path = this as PathGradientFill;
				if (path != null)
				{
					text = string.Format(ResourceStrings2.GetString(-923574974), path.GetCenterColor(), path.GetFocusPoint());
				}
				break;
			}
			default:
				throw new ArgumentOutOfRangeException();
		}
		return text;
	}
}
