/*
 * An immutable width and height pair held as unsigned 16-bit values, with derived area, squareness
 * and aspect ratio, proportional resizing and value equality. The public constructor rejects zero
 * on either side, so only Empty, the default 0×0 value, can be empty. Any operation that builds a
 * new value through the constructor throws InvalidDimensionException when a side comes out as 0.
 * That includes Clone, so cloning Empty throws, and both resize methods.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

namespace GalnoRas.Editor.HtmlCss.Resources.Images;

[DebuggerDisplay("W:{Width}×H:{Height}")]
[ComVisible(false)]
public struct Dimensions : IEquatable<Dimensions>, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ushort widthValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ushort heightValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dimensions emptyValue;

	public ushort Width => widthValue;

	public ushort Height => heightValue;

	public bool IsSquare => widthValue == heightValue;

	/// <summary>
	/// The product is computed as int. For 65535×65535 it exceeds int's range, but in an unchecked
	/// context the cast to uint still yields 4294836225.
	/// </summary>
	public uint Area => (uint)(widthValue * heightValue);

	public bool IsEmpty
	{
		get
		{
			if (widthValue == 0)
			{
				return true;
			}
			return heightValue == 0;
		}
	}

	public Ratio AspectRatio
	{
		get
		{
			// An empty value returns Ratio.Single instead of passing a zero side to Ratio.Create.
			if (IsEmpty)
			{
				return Ratio.Single;
			}
			return Ratio.Create(widthValue, heightValue);
		}
	}

	public static Dimensions Empty => emptyValue;

	public Dimensions(ushort width, ushort height)
	{
		if (width < 1)
		{
			throw new InvalidDimensionException("width", $"The specified width value: - {width} is not valid. Width cannot be less than 1.");
		}
		if (height < 1)
		{
			throw new InvalidDimensionException("height", $"The specified height value: {height} is not valid. Height cannot be less than 1.");
		}
		widthValue = width;
		heightValue = height;
	}

	/// <summary>
	/// Height is scaled by targetWidth/width and rounded by Convert.ToUInt16, which rounds to
	/// nearest with ties to even. For example, 200×100 resized to width 50 gives a factor of 0.25
	/// and a result of 50×25. A scaled height above 65535 throws OverflowException.
	/// </summary>
	public Dimensions ProportionallyResizeForNewWidth(ushort targetWidth)
	{
		double num = (double)(int)targetWidth / (double)widthValue;
		double num2 = (double)heightValue * num;
		return new Dimensions(targetWidth, Convert.ToUInt16(num2));
	}

	public Dimensions ProportionallyResizeForNewHeight(ushort targetHeight)
	{
		double num = (double)(int)targetHeight / (double)heightValue;
		return new Dimensions(Convert.ToUInt16((double)(int)widthValue * num), targetHeight);
	}

	public bool Equals(Dimensions other)
	{
		if (widthValue == other.widthValue)
		{
			return heightValue == other.heightValue;
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj.GetType() != ((object)this).GetType())
		{
			return false;
		}
		return Equals((Dimensions)obj);
	}

	/// <summary>
	/// Width is multiplied by 397 before the XOR with height, so swapped pairs usually hash
	/// differently: 2×3 gives 794 XOR 3 = 793, while 3×2 gives 1191 XOR 2 = 1189.
	/// </summary>
	public override int GetHashCode()
	{
		ushort num = widthValue;
		int num2 = num.GetHashCode() * 397;
		num = heightValue;
		return num2 ^ num.GetHashCode();
	}

	public static bool operator ==(Dimensions first, Dimensions second)
	{
		return first.Equals(second);
	}

	public static bool operator !=(Dimensions first, Dimensions second)
	{
		return !first.Equals(second);
	}

	public override string ToString()
	{
		return string.Format("W:{0}×H:{1}", widthValue, heightValue);
	}

	public Dimensions Clone()
	{
		return new Dimensions(widthValue, heightValue);
	}

	object ICloneable.Clone()
	{
		return Clone();
	}
}
