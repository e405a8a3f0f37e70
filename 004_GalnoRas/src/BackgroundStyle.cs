/*
 * Holds the five parts of a CSS background shorthand (image, position, size, repeat and colour)
 * and turns them into text. Setters reject any part whose IsStable is true. HashKey is the
 * combined flag of all five parts. It decides both outputs. When it is true, Revision is the
 * literal "none" and the writer emits the property name with that value. Otherwise each part
 * contributes its own text. Equality compares the five parts one by one.
 */
using System;
using System.IO;
using System.Text;

internal sealed class BackgroundStyle : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<BackgroundStyle>
{
	public const string Name = "background";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private CssBackgroundImage backgroundImage;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundPositionValue backgroundPosition;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundSize2 backgroundSize;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundRepeat2 backgroundRepeat;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private BackgroundColor2 backgroundColor;

	/// <summary>
	/// The defaults are a new CssBackgroundImage, position left/top and fixed presets for size,
	/// repeat and colour, so no field starts out null.
	/// </summary>
	public BackgroundStyle()
	{
		this.backgroundImage = new CssBackgroundImage();
		this.backgroundPosition = BackgroundPositionValue.Parse("left", "top");
		this.backgroundSize = BackgroundSize2.auhe;
		this.backgroundRepeat = BackgroundRepeat2.alfl;
		this.backgroundColor = BackgroundColor2.Color;
	}

	public BackgroundStyle(CssBackgroundImage image, BackgroundPositionValue position, BackgroundRepeat2 repeat)
	{
		// A null image becomes a new CssBackgroundImage, so later reads of backgroundImage.HashKey
		// and Revision never meet null. The other constructor and the image setter follow the same
		// rule.
		if (image == null)
		{
			this.backgroundImage = new CssBackgroundImage();
		}
		else
		{
			this.backgroundImage = image;
		}

		this.backgroundPosition = position;
		this.backgroundSize = BackgroundSize2.auhe;
		this.backgroundRepeat = repeat;
		this.backgroundColor = BackgroundColor2.Color;
	}

	public BackgroundStyle(CssBackgroundImage image, BackgroundPositionValue position, BackgroundSize2 size, BackgroundRepeat2 repeat, BackgroundColor2 color)
	{
		if (image == null)
		{
			this.backgroundImage = new CssBackgroundImage();
		}
		else
		{
			this.backgroundImage = image;
		}

		this.backgroundPosition = position;
		this.backgroundSize = size;
		this.backgroundRepeat = repeat;
		this.backgroundColor = color;
	}

	public string Version
	{
		get
		{
			return Name;
		}
	}

	public bool IsDeprecated
	{
		get
		{
			return false;
		}
	}

	public ValueKind Origin
	{
		get
		{
			return ValueKind.Background;
		}
	}

	public bool HashKey
	{
		get
		{
			// The nested checks act as a logical AND. Any part reporting false makes the whole
			// style false, which moves Revision and the writer onto per-part output.
			if (this.backgroundImage.HashKey)
			{
				if (this.backgroundPosition.HashKey)
				{
					if (this.backgroundSize.HashKey)
					{
						if (this.backgroundRepeat.HashKey)
						{
							return this.backgroundColor.HashKey;
						}
					}
				}
			}

			return false;
		}
	}

	public bool IsStable
	{
		get
		{
			return false;
		}
	}

	public CssBackgroundImage BackgroundImage()
	{
		return this.backgroundImage;
	}

	public void BackgroundImage(CssBackgroundImage value)
	{
		if (value == null)
		{
			this.backgroundImage = new CssBackgroundImage();
		}
		else
		{
			// This setter and each setter below reject an IsStable value with an ArgumentException
			// naming the matching CSS longhand, and leave the field unchanged.
			if (value.IsStable)
			{
				throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"background-image"), "value");
			}

			this.backgroundImage = value;
		}
	}

	public BackgroundPositionValue BackgroundPosition()
	{
		return this.backgroundPosition;
	}

	public void BackgroundPosition(BackgroundPositionValue value)
	{
		if (value.IsStable)
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"background-position"), "value");
		}

		this.backgroundPosition = value;
	}

	public BackgroundSize2 BackgroundSize()
	{
		return this.backgroundSize;
	}

	public void BackgroundSize(BackgroundSize2 value)
	{
		if (value.IsStable)
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"background-size"), "value");
		}

		this.backgroundSize = value;
	}

	public BackgroundRepeat2 BackgroundRepeat()
	{
		return this.backgroundRepeat;
	}

	public void BackgroundRepeat(BackgroundRepeat2 value)
	{
		if (value.IsStable)
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"background-repeat"), "value");
		}

		this.backgroundRepeat = value;
	}

	public BackgroundColor2 BackgroundColor()
	{
		return this.backgroundColor;
	}

	public void BackgroundColor(BackgroundColor2 value)
	{
		if (value.IsStable)
		{
			throw new System.ArgumentException(string.Format("Specified {0} should not contain a Global value", (object)"background-color"), "value");
		}

		this.backgroundColor = value;
	}

	public string Revision
	{
		get
		{
			// The value is "none" only when every part reports HashKey.
			if (this.HashKey)
			{
				return "none";
			}

			StringBuilder builder = new StringBuilder();

			// Parts are appended in the order image, repeat, position, size, colour. A part is
			// skipped when its HashKey or IsStable is true. Each part after the image gets a
			// leading space, and the final Trim removes that space when the image was skipped. For
			// example, if only repeat "R" and colour "C" contribute, the builder holds " R C" and
			// the result is "R C".
			if (!this.backgroundImage.HashKey)
			{
				if (!this.backgroundImage.IsStable)
				{
					builder.Append(this.backgroundImage.Revision);
				}
			}

			if (!this.backgroundRepeat.HashKey)
			{
				if (!this.backgroundRepeat.IsStable)
				{
					builder.Append(' ');
					builder.Append(this.backgroundRepeat.Revision);
				}
			}

			if (!this.backgroundPosition.HashKey)
			{
				if (!this.backgroundPosition.IsStable)
				{
					builder.Append(' ');
					builder.Append(this.backgroundPosition.Revision);
				}
			}

			if (!this.backgroundSize.HashKey)
			{
				if (!this.backgroundSize.IsStable)
				{
					builder.Append(' ');
					builder.Append(this.backgroundSize.Revision);
				}
			}

			if (!this.backgroundColor.HashKey)
			{
				if (!this.backgroundColor.IsStable)
				{
					builder.Append(' ');
					builder.Append(this.backgroundColor.Revision);
				}
			}

			return builder.ToString().Trim();
		}
	}

	public string __n8d0bb5cffad157a9be152011(FormatOptions av)
	{
		StringBuilder builder = new StringBuilder();
		// The using block disposes the writer before the builder is read. The TextWriter overload
		// below does all the writing.
		using (StringWriter sw = new StringWriter(builder))
		{
			this.__n8d0bb5cffad157a9be152011(av, sw);
		}

		return builder.ToString();
	}

	public void __n8d0bb5cffad157a9be152011(FormatOptions av, TextWriter tw)
	{
		// In the all-HashKey case the output is just Version ("background") and Revision ("none")
		// through CssWriter.vqd. Otherwise the parts write in the order image, position, size,
		// repeat, colour, which differs from the order Revision uses.
		if (this.HashKey)
		{
			CssWriter.vqd(this.Version, this.Revision, av, tw);
			return;
		}

		this.backgroundImage.__n8d0bb5cffad157a9be152011(av, tw);
		this.backgroundPosition.__n8d0bb5cffad157a9be152011(av, tw);
		this.backgroundSize.__n8d0bb5cffad157a9be152011(av, tw);
		this.backgroundRepeat.__n8d0bb5cffad157a9be152011(av, tw);
		this.backgroundColor.__n8d0bb5cffad157a9be152011(av, tw);
	}

	private static bool AreEqual(BackgroundStyle left, BackgroundStyle right)
	{
		// The same reference, including both null, is equal. Exactly one null is unequal.
		// Otherwise all five parts must match by their == operators.
		if (object.ReferenceEquals(left, right))
		{
			return true;
		}

		if (object.ReferenceEquals(right, null))
		{
			return false;
		}

		if (object.ReferenceEquals(left, null))
		{
			return false;
		}

		return left.backgroundImage == right.backgroundImage
			&& left.backgroundPosition == right.backgroundPosition
			&& left.backgroundSize == right.backgroundSize
			&& left.backgroundRepeat == right.backgroundRepeat
			&& left.backgroundColor == right.backgroundColor;
	}

	public bool Equals(BackgroundStyle other)
	{
		return AreEqual(this, other);
	}

	bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
	{
		// Because other is typed as IVersionedItem, this call binds to Equals(object). Its as-cast
		// makes any item that is not a BackgroundStyle compare false.
		return this.Equals(other);
	}

	public override bool Equals(object obj)
	{
		BackgroundStyle instance = obj as BackgroundStyle;

		return AreEqual(this, instance);
	}

	public static bool operator ==(BackgroundStyle left, BackgroundStyle right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(BackgroundStyle left, BackgroundStyle right)
	{
		return !AreEqual(left, right);
	}
}
