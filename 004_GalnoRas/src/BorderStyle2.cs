using System;
using System.Linq;

/// <summary>
/// Represents the border-style property with its top, right, bottom and left styles.
/// </summary>
internal sealed class BorderStyle2 : IVersionedItem, ITextSerializer, global::System.IEquatable<IVersionedItem>, global::System.IEquatable<BorderStyle2>
{
	/// <summary>
	/// Version returns this name, and the text writers use it as the property name.
	/// </summary>
	public const string Name = "border-style";

	/// <summary>
	/// Global value flag: 1 inherit, 2 initial, 3 unset.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte globalFlag;

	/// <summary>
	/// The border top style.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderStyle4 topStyle;

	/// <summary>
	/// The border right style.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderStyle4 rightStyle;

	/// <summary>
	/// The border bottom style.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderStyle4 bottomStyle;

	/// <summary>
	/// The border left style.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	private BorderStyle4 leftStyle;

	/// <summary>
	/// Initializes a new instance of the <see cref="T:BorderStyle2" /> class.
	/// </summary>
	public BorderStyle2()
	{
		// globalFlag stays 0, so this is a plain per-side value, not a global keyword.
		topStyle = BorderStyle4.avof;
		rightStyle = BorderStyle4.avof;
		bottomStyle = BorderStyle4.avof;
		leftStyle = BorderStyle4.avof;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:BorderStyle2" /> class with a global value.
	/// </summary>
	/// <param name="sameValue">The global value flag.</param>
	private BorderStyle2(byte sameValue)
	{
		// The sides keep their default enum value. Revision returns the keyword before it reads
		// any side.
		globalFlag = sameValue;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:BorderStyle2" /> class.
	/// </summary>
	/// <param name="top">The border top style.</param>
	/// <param name="right">The border right style.</param>
	/// <param name="bottom">The border bottom style.</param>
	/// <param name="left">The border left style.</param>
	/// <exception cref="T:System.ArgumentException">Cannot set a global value;top or Cannot set a global value;right or Cannot set a global value;bottom or Cannot set a global value;left</exception>
	public BorderStyle2(BorderTopStyle top, BorderRightStyle right, BorderBottomStyleValue bottom, BorderLeftStyle2 left)
	{
		// A side may not carry a global keyword on its own. The checks run top, right, bottom,
		// left, and the first offending side is named in the exception.
		if (top.IsStable())
		{
			throw new ArgumentException("Cannot set a global value", "top");
		}
		if (right.IsStable())
		{
			throw new ArgumentException("Cannot set a global value", "right");
		}
		if (bottom.IsStable())
		{
			throw new ArgumentException("Cannot set a global value", "bottom");
		}
		if (left.IsStable())
		{
			throw new ArgumentException("Cannot set a global value", "left");
		}
		topStyle = top.ToStyleValue();
		rightStyle = right.AsStyle();
		bottomStyle = bottom.ToStyleValue();
		leftStyle = left.ToStyle();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="T:BorderStyle2" /> class.
	/// </summary>
	/// <param name="top">The border top style.</param>
	/// <param name="right">The border right style.</param>
	/// <param name="bottom">The border bottom style.</param>
	/// <param name="left">The border left style.</param>
	public BorderStyle2(BorderStyle4 top, BorderStyle4 right, BorderStyle4 bottom, BorderStyle4 left)
	{
		// This constructor does no checks, and globalFlag stays 0.
		topStyle = top;
		rightStyle = right;
		bottomStyle = bottom;
		leftStyle = left;
	}

	/// <summary>
	/// Border style none on every side.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderStyle2 Default = new BorderStyle2();

	/// <summary>
	/// The inherit global value.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderStyle2 Inherit = new BorderStyle2((byte)1);

	/// <summary>
	/// The initial global value.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderStyle2 Initial = new BorderStyle2((byte)2);

	/// <summary>
	/// The unset global value.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly BorderStyle2 Unset = new BorderStyle2((byte)3);

	public string Version()
	{
		return Name;
	}

	public bool IsDeprecated()
	{
		return false;
	}

	public ValueKind Origin()
	{
		return default(ValueKind);
	}

	public bool HashKey()
	{
		BorderStyle2 seftObj = this;
		// True only for a plain value whose four sides all report IsNone.
		if (seftObj.globalFlag == 0 && seftObj.topStyle.IsNone() && seftObj.rightStyle.IsNone())
		{
			return seftObj.bottomStyle.IsNone() && seftObj.leftStyle.IsNone();
		}
		return false;
	}

	public bool IsStable()
	{
		BorderStyle2 selfObj = this;
		// Only flags 1 to 3 count as a global keyword. Zero means a plain value.
		if (selfObj.globalFlag >= 1)
		{
			BorderStyle2 seftObj = selfObj;
			if (seftObj.globalFlag <= 3)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gets a value indicating whether top, right, bottom and left are the same.
	/// </summary>
	/// <value><c>true</c> if identical; otherwise, <c>false</c>.</value>
	public bool IsUniform()
	{
		// A global keyword or an all-none value counts as uniform before the sides are compared.
		if (HashKey() || IsStable())
		{
			return true;
		}
		BorderStyle4[] values = new BorderStyle4[4] { topStyle, rightStyle, bottomStyle, leftStyle };
		return ValueValidator.AllEqual<BorderStyle4>(values);
	}

	/// <summary>
	/// Gets or sets the border top style.
	/// </summary>
	/// <value>The border top style.</value>
	public BorderTopStyle GetTopValue()
	{
		BorderStyle2 seftObj = this;
		BorderTopStyle result = BorderTopStyle.FromStyle(seftObj.topStyle);
		return result;
	}

	public void SetTopValue(BorderTopStyle value)
	{
		// The setters change only one side. globalFlag keeps its value, and Revision still returns
		// the keyword while the flag is nonzero.
		topStyle = value.ToStyleValue();
	}

	/// <summary>
	/// Gets or sets the border right style.
	/// </summary>
	/// <value>The border right style.</value>
	public BorderRightStyle GetRightValue()
	{
		BorderStyle2 seftObj = this;
		BorderRightStyle result = BorderRightStyle.FromStyle(seftObj.rightStyle);
		return result;
	}

	public void SetRightValue(BorderRightStyle value)
	{
		rightStyle = value.AsStyle();
	}

	/// <summary>
	/// Gets or sets the border bottom style.
	/// </summary>
	/// <value>The border bottom style.</value>
	public BorderBottomStyleValue GetBottomValue()
	{
		BorderStyle2 seftObj = this;
		BorderBottomStyleValue result = BorderBottomStyleValue.FromStyle(seftObj.bottomStyle);
		return result;
	}

	public void SetBottomValue(BorderBottomStyleValue value)
	{
		bottomStyle = value.ToStyleValue();
	}

	/// <summary>
	/// Gets or sets the border left style.
	/// </summary>
	/// <value>The border left style.</value>
	public BorderLeftStyle2 GetLeftValue()
	{
		BorderStyle2 seftObj = this;
		BorderLeftStyle2 result = BorderLeftStyle2.FromStyle(seftObj.leftStyle);
		return result;
	}

	public void SetLeftValue(BorderLeftStyle2 value)
	{
		leftStyle = value.ToStyle();
	}

	public string Revision()
	{
		// The order matters: "none" first, then the keyword, then the shortest shorthand that
		// fits.
		if (HashKey())
		{
			return "none";
		}
		if (IsStable())
		{
			switch (globalFlag)
			{
			case 1:
				return "inherit";
			case 2:
				return "initial";
			case 3:
				return "unset";
			default:
				// Unreachable while IsStable limits the flag to 1 to 3.
				throw new global::System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", globalFlag));
			}
		}
		if (IsUniform())
		{
			return topStyle.ToCssName();
		}
		// Two values when top equals bottom and left equals right. For example, top and bottom
		// solid with left and right dotted gives "solid dotted".
		if (topStyle == bottomStyle && leftStyle == rightStyle)
		{
			return $"{topStyle.ToCssName()} {rightStyle.ToCssName()}";
		}
		// Three values when only left equals right: top, then left/right, then bottom.
		if (topStyle != bottomStyle && leftStyle == rightStyle)
		{
			return $"{topStyle.ToCssName()} {rightStyle.ToCssName()} {bottomStyle.ToCssName()}";
		}
		// Otherwise four values are written in top, right, bottom, left order.
		return $"{topStyle.ToCssName()} {rightStyle.ToCssName()} {bottomStyle.ToCssName()} {leftStyle.ToCssName()}";
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions settings)
	{
		string name = Name;
		string value = Revision();
		FormatOptions settings2 = settings;
		string result = CssWriter.vqd(name, value, settings2);
		return result;
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions settings, global::System.IO.TextWriter writer)
	{
		string name = Name;
		string value = Revision();
		FormatOptions settings2 = settings;
		global::System.IO.TextWriter writer2 = writer;
		CssWriter.vqd(name, value, settings2, writer2);
	}

	private static bool AreEqual(BorderStyle2 a, BorderStyle2 b)
	{
		BorderStyle2 a2 = a;
		BorderStyle2 b2 = b;
		// The same reference, including both being null, is equal.
		if ((object)a2 == b2)
		{
			return true;
		}
		if ((object)b2 == null)
		{
			return false;
		}
		if ((object)a == null)
		{
			return false;
		}
		// globalFlag is compared too, so Inherit, Initial and Unset never equal a plain value.
		return a.globalFlag == b.globalFlag && a.topStyle == b.topStyle && a.rightStyle == b.rightStyle && a.bottomStyle == b.bottomStyle && a.leftStyle == b.leftStyle;
	}

	/// <summary>
	/// Indicates whether the current object is equal to another object of the same type.
	/// </summary>
	/// <param name="a">An object to compare with this object.</param>
	/// <returns>
	/// true if the current object is equal to the <paramref name="a" /> parameter; otherwise, false.
	/// </returns>
	public bool Equals(BorderStyle2 a)
	{
		BorderStyle2 a2 = this;
		BorderStyle2 b = a;
		return AreEqual(a2, b);
	}

	/// <summary>
	/// Indicates whether the current object is equal to another object of the same type.
	/// </summary>
	/// <param name="otr">An object to compare with this object.</param>
	/// <returns>
	/// true if the current object is equal to the <paramref name="otr" /> parameter; otherwise, false.
	/// </returns>
	bool global::System.IEquatable<IVersionedItem>.Equals(IVersionedItem otr)
	{
		BorderStyle2 a = this;
		// This goes through Equals(object), so an IVersionedItem of another type is never equal.
		return ((object)a).Equals((object)otr);
	}

	/// <summary>
	/// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
	/// </summary>
	/// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
	/// <returns>
	/// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
	/// </returns>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return AreEqual(this, obj as BorderStyle2);
	}

	/// <summary>
	/// Indicates whether the first border is equal to the second border.
	/// </summary>
	/// <param name="a">The first border to compare.</param>
	/// <param name="b">The second border to compare.</param>
	/// <returns>
	/// Returns a value indicating whether the specified first border is equal to the second border.
	/// </returns>
	public static bool operator ==(BorderStyle2 a, BorderStyle2 b)
	{
		BorderStyle2 a2 = a;
		BorderStyle2 b2 = b;
		bool result = AreEqual(a2, b2);
		return result;
	}

	/// <summary>
	/// Indicates whether the first border is different from the second border.
	/// </summary>
	/// <param name="a">The first border to compare.</param>
	/// <param name="b">The second border to compare.</param>
	/// <returns>
	/// Returns a value indicating whether the specified border is different from the second border.
	/// </returns>
	public static bool operator !=(BorderStyle2 a, BorderStyle2 b)
	{
		BorderStyle2 a2 = a;
		BorderStyle2 b2 = b;
		bool result = !AreEqual(a2, b2);
		return result;
	}

	/// <summary>
	/// Creates a border style with the same style on every side.
	/// </summary>
	/// <param name="style">The style.</param>
	/// <returns>The border</returns>
	public static BorderStyle2 FromValue(BorderStyle4 style)
	{
		BorderStyle4 style2 = style;
		// FromValue goes through the checked constructor, so each side's IsStable check still
		// applies.
		BorderTopStyle top = BorderTopStyle.FromStyle(style2);
		BorderStyle4 right = style;
		BorderRightStyle right2 = BorderRightStyle.FromStyle(right);
		BorderStyle4 bottom = style;
		BorderStyle2 result = new BorderStyle2(top, right2, BorderBottomStyleValue.FromStyle(bottom), BorderLeftStyle2.FromStyle(style));
		return result;
	}
}
