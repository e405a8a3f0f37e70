/*
 * Models the CSS text-decoration shorthand. A value is either a global keyword, held as
 * globalValue 1 to 3, or a mix of line, style, color and thickness held with globalValue 0.
 * Revision builds the value text that both writer overloads hand to CssWriter under the property
 * name. Equality compares the keyword and all four parts.
 */
using GalnoRas.Viewer.Drawing;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class TextDecoration : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<TextDecoration>
{
	public const string Name = "text-decoration";

	/// <summary>
	/// 0 means no keyword, and 1, 2 and 3 map to inherit, initial and unset in Revision; only the
	/// private constructor sets a nonzero value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte globalValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextDecorationLine line = TextDecorationLine.None;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextDecorationStyle style = TextDecorationStyle.Solid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BorderColor color = BorderColor.bpku;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TextDecorationThickness thickness = TextDecorationThickness.Auto;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDecoration Default;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDecoration Empty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDecoration Inherit;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDecoration Initial;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDecoration Unset;

	static TextDecoration()
	{
		TextDecoration.Default = new TextDecoration(TextDecorationLine.None, TextDecorationStyle.Solid, BorderColor.bpku, TextDecorationThickness.Auto);
		// Empty keeps the field initializers, which match Default's arguments, so AreEqual treats
		// Empty and Default as equal.
		TextDecoration.Empty = new TextDecoration();
		TextDecoration.Inherit = new TextDecoration(1);
		TextDecoration.Initial = new TextDecoration(2);
		TextDecoration.Unset = new TextDecoration(3);
	}

	public TextDecoration()
	{
		globalValue = 0;
	}

	private TextDecoration(byte value)
	{
		globalValue = value;
	}

	public TextDecoration(TextDecorationLine line, TextDecorationStyle style, BorderColor color, TextDecorationThickness thickness)
	{
		globalValue = 0;
		this.line = line;
		this.style = style;
		this.color = color;
		this.thickness = thickness;
	}

	[SpecialName]
	public string Version()
	{
		return "text-decoration";
	}

	[SpecialName]
	public bool IsDeprecated()
	{
		return false;
	}

	[SpecialName]
	public ValueKind Origin()
	{
		return (ValueKind)16;
	}

	public TextDecorationLine GetLine()
	{
		return line;
	}

	public void SetLine(TextDecorationLine value)
	{
		line = value;
	}

	public TextDecorationStyle GetStyle()
	{
		return style;
	}

	public void SetStyle(TextDecorationStyle value)
	{
		// A style for which IsStable is true is rejected, so a global keyword can be set only on
		// the whole decoration, never on its style part.
		if (value.IsStable())
		{
			throw new ArgumentException(string.Format("Specified {0} should not contain a Global value", "text-decoration-style"), "value");
		}
		style = value;
	}

	public BorderColor GetColor()
	{
		return color;
	}

	public void SetColor(BorderColor value)
	{
		color = value;
	}

	public TextDecorationThickness GetThickness()
	{
		return thickness;
	}

	public void SetThickness(TextDecorationThickness value)
	{
		thickness = value;
	}

	[SpecialName]
	public bool HashKey()
	{
		// True only when every one of the four parts passes its own check.
		if (this.line.IsBusy() && style.HashKey() && color.bpkw())
		{
			return thickness.IsBusy();
		}
		return false;
	}

	[SpecialName]
	public bool IsStable()
	{
		// Example: globalValue 2 gives true and 0 gives false, since only 1 to 3 pass.
		if (this.globalValue >= 1)
		{
			return this.globalValue <= 3;
		}
		return false;
	}

	public void SetColorArgb(Argb32Color value)
	{
		color = BorderColor.bpkw(value);
	}

	/// <summary>
	/// The "none" check runs first but does not apply to the keyword values.
	/// </summary>
	[SpecialName]
	public string Revision()
	{
		// HashKey already requires line.IsBusy, so for a value without a keyword this test comes
		// down to line.IsBusy alone, and the other parts are then dropped.
		if (!IsStable() && (HashKey() || line.IsBusy()))
		{
			return "none";
		}
		if (IsStable())
		{
			switch (globalValue)
			{
			case 1:
				return "inherit";
			case 2:
				return "initial";
			case 3:
				return "unset";
			default:
				throw new InvalidOperationException($"Unexpected value '{globalValue}' has occurred");
			}
		}
		// The line text always leads; style, color and thickness are each appended after a space
		// only when their own check fails. Example: a line with a non-default style and the rest
		// passing gives the line text, a space, then the style text.
		string text = line.Status();
		if (!style.HashKey())
		{
			text = text + " " + style.Revision();
		}
		if (!color.bpkw())
		{
			text = text + " " + color.bpkz();
		}
		if (!thickness.IsBusy())
		{
			text = text + " " + thickness.Status();
		}
		return text;
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions options)
	{
		// This overload returns the written text, while the one below sends the same output to the
		// given writer.
		return CssWriter.vqd("text-decoration", Revision(), options);
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions options, TextWriter writer)
	{
		CssWriter.vqd("text-decoration", Revision(), options, writer);
	}

	private static bool AreEqual(TextDecoration left, TextDecoration right)
	{
		// The reference test also covers both arguments being null; after it, a single null makes
		// the pair unequal.
		if ((object)left == (object)right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		return left.globalValue == right.globalValue && left.color == right.color && left.line == right.line && left.style == right.style && left.thickness == right.thickness;
	}

	public bool Equals(TextDecoration other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Here the call binds to Equals(object), whose as-cast turns any IVersionedItem that is
		// not a TextDecoration into null, so such items compare unequal.
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return AreEqual(this, obj as TextDecoration);
	}

	public static bool operator ==(TextDecoration left, TextDecoration right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(TextDecoration left, TextDecoration right)
	{
		return !AreEqual(left, right);
	}
}
