using System.Text;
using System.Collections.Generic;
using System;
using System.Drawing;

#region Nested Types

/// <summary>
/// Describes a font by its name, matrix and attributes kept as dictionary entries.
/// </summary>
internal partial class FontSpec2 : PropertyDictionary
{
	#region Static Fields

	/// <summary>
	/// Lookups ignore case, so a style word matches however it is capitalised in the font name.
	/// </summary>
	private static readonly Dictionary<string, FontStyle> stringStyleMap = new Dictionary<string, FontStyle>(StringComparer.InvariantCultureIgnoreCase);
	private static readonly List<string> specialWords = new List<string>();

	#endregion

	#region Fields

	private FontSpec font;
	private TransformMatrix matrix;
	private TransformMatrix lastAppliedMatrix;

	#endregion

	#region Static Constructors

	static FontSpec2()
	{
		// Bold Italic
		stringStyleMap.Add(StringDecoder.DecodeString(312945617), FontStyle.Bold | FontStyle.Italic);
		// Dictionary.Add throws on a repeated key, so a repeated style word in this table would
		// make the static constructor fail.
		stringStyleMap.Add(StringDecoder.DecodeString(312945662), FontStyle.Bold | FontStyle.Italic);

		// Bold
		stringStyleMap.Add(StringDecoder.DecodeString(312945548), FontStyle.Bold);
		stringStyleMap.Add(StringDecoder.DecodeString(312646632), FontStyle.Bold);

		// Regular
		stringStyleMap.Add(StringDecoder.DecodeString(312646655), FontStyle.Regular);
		stringStyleMap.Add(StringDecoder.DecodeString(312646534), FontStyle.Regular);
		stringStyleMap.Add(StringDecoder.DecodeString(312646573), FontStyle.Regular);
		stringStyleMap.Add(StringDecoder.DecodeString(312646555), FontStyle.Regular);

		// Italic
		stringStyleMap.Add(StringDecoder.DecodeString(312945539), FontStyle.Italic);
		stringStyleMap.Add(StringDecoder.DecodeString(312508045), FontStyle.Italic);
		stringStyleMap.Add(StringDecoder.DecodeString(312508152), FontStyle.Italic);

		string[] words = new[]
		{
			StringDecoder.DecodeString(312646642),
			StringDecoder.DecodeString(312646632),
			StringDecoder.DecodeString(312945557),
			StringDecoder.DecodeString(312646534),
			StringDecoder.DecodeString(312945575),
			StringDecoder.DecodeString(312945548)
		};
		// Sorting fixes the order in which matching words are appended to the weight string,
		// whatever order they are listed in above.
		Array.Sort(words);
		specialWords.AddRange(words);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="FontSpec2"/> class.
	/// </summary>
	/// <param name="name">The name of a font to be created.</param>
	public FontSpec2(string name)
	{
		this.SetFont(name);
	}

	#endregion

	#region Public Methods and Operators

	/// <summary>
	/// Wraps the specified <see cref="PropertyDictionary"/> into the <see cref="FontSpec2"/> instance.
	/// </summary>
	/// <param name="value">The <see cref="PropertyDictionary"/>.</param>
	/// <returns>The value itself when it already is a FontSpec2; otherwise a new instance.</returns>
	public static FontSpec2 Wrap(PropertyDictionary value)
	{
		if (!(value is FontSpec2))
		{
			return new FontSpec2(value);
		}

		return (value as FontSpec2);
	}

	/// <summary>
	/// Wraps the specified <see cref="PropertyDictionary"/> into the <see cref="FontSpec2"/> instance.
	/// </summary>
	/// <param name="value">The <see cref="PropertyDictionary"/>.</param>
	/// <returns>A copy of the value when it already is a FontSpec2; otherwise a new instance.</returns>
	public static FontSpec2 WrapCopy(PropertyDictionary value)
	{
		if (!(value is FontSpec2))
		{
			return new FontSpec2(value);
		}

		return (value.CloneNode() as FontSpec2);
	}

	#endregion

	#region Public Properties

	/// <summary>
	/// Gets the type of the font this instance represents.
	/// </summary>
	/// <value>
	/// The value identifying the type of the font this instance represents.
	/// </value>
	public int FontType_
	{
		get
		{
			return Convert.ToInt32(this[StringDecoder.DecodeString(312482535)]);
		}
	}

	/// <summary>
	/// Gets the name of the font this instance represents.
	/// </summary>
	public string FontName_
	{
		get
		{
			// A missing name entry yields an empty string rather than an exception.
			return this.ContainsKey(StringDecoder.DecodeString(312647610)) ? this[StringDecoder.DecodeString(312647610)].ToString() : string.Empty;
		}
	}

	/// <summary>
	/// Gets the font scale value.
	/// </summary>
	public float ScaleX
	{
		get
		{
			return MatrixUtil.GetScaleX(this.Matrix);
		}
	}

	/// <summary>
	/// Gets the matrix.
	/// </summary>
	public TransformMatrix Matrix
	{
		get
		{
			// Callers get a copy, so changing the returned matrix never changes the font. Until a
			// matrix has been applied, the matrix is rebuilt from the stored values on every call.
			var currentMatrix = this.matrix?.Clone();
			if (currentMatrix == null)
			{
				currentMatrix = MatrixUtil.FromObjectArray(this.GetMatrixArray());
			}

			return currentMatrix;
		}

		private set
		{
			// Stores a copy so that later changes to the caller's matrix do not leak into the
			// font.
			this.matrix = value.Clone();
		}
	}

	/// <summary>
	/// Gets the last applied matrix.
	/// </summary>
	/// <value>The last applied matrix.</value>
	public TransformMatrix LastAppliedMatrix
	{
		get
		{
			return this.lastAppliedMatrix;
		}

		private set
		{
			this.lastAppliedMatrix = value;
		}
	}

	#endregion

	#region Public Methods and Operators

	/// <summary>
	/// Gets the stored matrix values.
	/// </summary>
	/// <returns>The matrix values.</returns>
	private ArrayValue GetMatrixArray()
	{
		return base[StringDecoder.DecodeString(312647454)] as ArrayValue;
	}

	/// <summary>
	/// Registers the specified text entry as used and remembers it as the last one.
	/// </summary>
	/// <param name="entry">The entry to register.</param>
	public void AddEntry(BoundedText entry)
	{
		// The used-entries dictionary is created even when entry is null, so it exists after any
		// call.
		var usedEntries = GetDictionary(StringDecoder.DecodeString(312945482));

		if (usedEntries == null)
		{
			this[StringDecoder.DecodeString(312945482)] = usedEntries = new PropertyDictionary();
		}

		if (entry == null)
		{
			return;
		}

		// The first entry registered for a text is kept, but a later entry with the same text
		// still becomes the last entry below.
		if (!usedEntries.ContainsKey(entry.GetText()))
		{
			usedEntries[entry.GetText()] = entry;
		}
		this[StringDecoder.DecodeString(312945497)] = entry;
	}

	/// <summary>
	/// Registers the specified text as used.
	/// </summary>
	/// <param name="text">The text to register.</param>
	public void AddEntry(string text)
	{
		if (text != null)
		{
			this.AddEntry(new BoundedText(text, '\0'));
		}
	}

	/// <summary>
	/// Applies a scale to the font matrix.
	/// </summary>
	/// <param name="scaleX">The horizontal scale.</param>
	/// <param name="scaleY">The vertical scale.</param>
	public void SetScale(float scaleX, float scaleY)
	{
		this.ApplyMatrix(new TransformMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
	}

	/// <summary>
	/// Applies the specified parameter to current font.
	/// </summary>
	/// <param name="parameter">Matrix values or a size.</param>
	public void ApplyMatrix(object parameter)
	{
		// An array is taken as matrix values. Anything else is converted to one uniform size, so
		// 12 scales both axes by 12. A null parameter converts to 0.
		var matrixValues = parameter as ArrayValue;
		if (matrixValues != null)
		{
			this.ApplyMatrix(MatrixUtil.FromObjectArray(matrixValues));
			return;
		}

		try
		{
			var size = Convert.ToSingle(parameter);
			this.SetScale(size, size);
		}
		catch
		{
			// Any conversion failure is reported as ArgumentException, whatever the underlying
			// exception was.
			throw new ArgumentException(StringDecoder.DecodeString(312945508));
		}
	}

	/// <summary>
	/// Applies the specified matrix to current font.
	/// </summary>
	/// <param name="parameter">The matrix to apply.</param>
	public void ApplyMatrix(TransformMatrix parameter)
	{
		// Matrix returns a copy, so the product must be assigned back to take effect.
		var currentMatrix = Matrix;
		currentMatrix.Multiply(parameter);
		Matrix = currentMatrix;
		LastAppliedMatrix = parameter.Clone();
	}

	/// <summary>
	/// Gets the value for the key, supplying a default glyph table when it is missing.
	/// </summary>
	/// <param name="key">The key.</param>
	/// <param name="returnValue">The found value.</param>
	/// <returns><c>true</c> if a value was returned.</returns>
	public override bool TryGetValue(object key, out object returnValue)
	{
		var retValue = base.TryGetValue(key, out returnValue);
		if (!retValue)
		{
			// Only the glyph-table key gets a default: a fresh 256-slot array that is not stored,
			// so each miss returns a new instance.
			if (key.Equals(StringDecoder.DecodeString(312647516)))
			{
				returnValue = new ArrayValue(256);
				return true;
			}
		}

		return retValue;
	}

	/// <summary>
	/// Extracts current style of the font.
	/// </summary>
	/// <returns>The font style.</returns>
	private FontStyle GetFontStyle()
	{
		// A missing attributes dictionary or full name means Regular.
		var attributes = (PropertyDictionary) this[StringDecoder.DecodeString(312945595)];
		if (attributes == null)
		{
			return FontStyle.Regular;
		}

		var fullName = attributes.GetString(StringDecoder.DecodeString(312647576));
		if (fullName == null)
		{
			return FontStyle.Regular;
		}

		var familyName = attributes.GetString(StringDecoder.DecodeString(312647537));
		// The style words are whatever follows the family name in the full name. For family "Foo"
		// and full name "Foo X Y", " X Y" is parsed. If the full name does not start with the
		// family, or there is no family, the whole full name is parsed.
		var str = fullName;

		if (familyName != null)
		{
			if (fullName.StartsWith(familyName))
			{
				str = fullName.Substring(familyName.Length);
			}
		}

		return ParseStyleString(str);
	}

	/// <summary>
	/// Sets <paramref name="style"/> for the current font. 
	/// </summary>
	/// <param name="style">The font style to set.</param>
	private void SetFontStyle(FontStyle style)
	{
		var data = (PropertyDictionary) this[StringDecoder.DecodeString(312945595)];
		// The full name is rebuilt from the family name and the style flags, and any previous
		// style words are dropped.
		var str = BuildStyleString(data[StringDecoder.DecodeString(312647537)].ToString(), style);
		data[StringDecoder.DecodeString(312647576)] = str;
	}

	/// <summary>
	/// Returns a copy of current object.
	/// </summary>
	/// <returns>The copied object.</returns>
	public override BaseValue Copy()
	{
		// The entry dictionary is copied, but nested values are shared with the original. The
		// cached font is not carried over, so the copy builds its own on first use.
		var fontSpec = new FontSpec2(new Dictionary<object, object>(entries))
		{
			matrix = matrix?.Clone(),
			LastAppliedMatrix = LastAppliedMatrix?.Clone()
		};

		fontSpec.Remove(StringDecoder.DecodeString(312647501));
		fontSpec.Remove(StringDecoder.DecodeString(312647484));
		fontSpec.Remove(StringDecoder.DecodeString(312945426));
		return fontSpec;
	}

	/// <summary>
	/// Returns the corresponding <see cref="FontSpec"/>.
	/// </summary>
	public FontSpec GetFont()
	{
		return GetFont(ScaleX);
	}

	/// <summary>
	/// Returns the corresponding <see cref="FontSpec"/> with specified size.
	/// </summary>
	/// <param name="scale">Size to be applied</param>
	public FontSpec GetFont(float scale)
	{
		// The cached font is shared and only its size is overwritten. Name and style changes made
		// after the first call are not reflected.
		var currentFont = font;
		if (currentFont != null)
		{
			currentFont.SizePoints = scale;
			return currentFont;
		}

		string fontName = null;

		// The family name from the attributes is preferred, with the plain name entry as the
		// fallback.
		var attributes = this[StringDecoder.DecodeString(312945595)] as PropertyDictionary;
		if (attributes != null)
		{
			fontName = attributes.GetString(StringDecoder.DecodeString(312647537));
		}

		if (fontName == null)
		{
			fontName = GetString(StringDecoder.DecodeString(312647610));
		}

		currentFont = FontRegistry2.GetDefaultInstance().CreateFont(fontName, scale, GetFontStyle());
		currentFont.SizePoints = scale;
		return font = currentFont;
	}

	/// <summary>
	/// Appends the names of the styles to the family name.
	/// </summary>
	/// <param name="familyName">The family name.</param>
	/// <param name="desiredStyle">The styles to append.</param>
	/// <returns>The composed name.</returns>
	private static string BuildStyleString(string familyName, FontStyle desiredStyle)
	{
		var stringBuilder = new StringBuilder(familyName.Length * 2);
		stringBuilder.Append(familyName);

		// Regular is 0, so it never passes the mask and is never appended. Bold | Italic on family
		// "Foo" gives "Foo Bold Italic", and Regular gives just "Foo".
		foreach (FontStyle currentStyle in Enum.GetValues(typeof(FontStyle)))
		{
			if ((desiredStyle & currentStyle) == 0)
			{
				continue;
			}
			stringBuilder.Append(' ').Append(currentStyle);
		}

		return stringBuilder.ToString();
	}

	/// <summary>
	/// Parses the font style from the string.
	/// </summary>
	/// <param name="style">The string to be parsed.</param>
	/// <returns>Font style.</returns>
	private static FontStyle ParseStyleString(string style)
	{
		FontStyle r = default(FontStyle);

		// Unknown words are ignored, so an empty or unmatched string yields Regular (0).
		string[] fields = style.Split(' ');

		foreach (var field in fields)
		{
			var s = field.Trim().ToLowerInvariant();
			if (s.Length > 0 && stringStyleMap.ContainsKey(s))
			{
				r |= stringStyleMap[s];
			}
		}

		return r;
	}

	/// <summary>
	/// Sets the font.
	/// </summary>
	/// <param name="name">The name of a font to be set.</param>
	private void SetFont(string name)
	{
		// These entries define a new font; the descriptor and glyph table are derived only from
		// name.
		this[StringDecoder.DecodeString(312482535)] = -1;
		this[StringDecoder.DecodeString(312647610)] = name;
		this[StringDecoder.DecodeString(312647454)] = MatrixUtil.ToObjectArray(new TransformMatrix());
		this[StringDecoder.DecodeString(312945595)] = ParseFontDescriptor(name);
		this[StringDecoder.DecodeString(312647475)] = new PropertyDictionary();
		this[StringDecoder.DecodeString(312647516)] = ParseFontElements(name);
	}

	/// <summary>
	/// Parses the family name and style words from the font name.
	/// </summary>
	/// <param name="style">The string to be parsed.</param>
	/// <returns>The font attributes.</returns>
	private static PropertyDictionary ParseFontDescriptor(string style)
	{
		var styleFont = new PropertyDictionary();
		// A missing dash, or one at index 0, means the whole name is the family. Only the first
		// dash splits, so "Foo-X Y" gives family "Foo" and the words "X Y".
		var dashIndex = style.IndexOf('-');

		// A font without style part
		if (dashIndex <= 0)
		{
			styleFont[StringDecoder.DecodeString(312647537)] = style;
			styleFont[StringDecoder.DecodeString(312647559)] = StringDecoder.DecodeString(312646555);
			styleFont[StringDecoder.DecodeString(312647576)] = ParseFontStyle(style) + StringDecoder.DecodeString(312945448);
			return styleFont;
		}

		var styleName = ParseFontStyle(style.Substring(0, dashIndex).Trim());
		var thorough = new List<string>(10);
		// This weight is kept unless a special word is found among the attributes.
		var fontWeight = StringDecoder.DecodeString(312646555);

		ParseFontAttributes(style.Substring(dashIndex + 1), thorough, ref fontWeight);

		styleFont[StringDecoder.DecodeString(312647537)] = styleName;
		styleFont[StringDecoder.DecodeString(312647559)] = fontWeight;
		var compileResult = new StringBuilder(styleName.Length + 100);
		compileResult.Append(styleName);

		foreach (var part in thorough)
		{
			compileResult.Append(' ').Append(part);
		}
		styleFont[StringDecoder.DecodeString(312647576)] = compileResult.ToString();

		return styleFont;
	}

	/// <summary>
	/// Replaces special family names with their substitutes.
	/// </summary>
	/// <returns>The name of the font.</returns>
	private static string ParseFontStyle(string name)
	{
		if (name.Equals(StringDecoder.DecodeString(312945467), StringComparison.CurrentCultureIgnoreCase))
		{
			return StringDecoder.DecodeString(312485381);
		}

		if (name.Equals(StringDecoder.DecodeString(312945355), StringComparison.CurrentCultureIgnoreCase))
		{
			return StringDecoder.DecodeString(312485419);
		}
		return name;
	}

	/// <summary>
	/// Parses the font attributes.
	/// </summary>
	/// <param name="attributeString">The string to be parsed.</param>
	/// <param name="attributeList">The font attribute list.</param>
	/// <param name="fontWeight">The font weight.</param>
	private static void ParseFontAttributes(string attributeString, List<string> attributeList, ref string fontWeight)
	{
		var stringBuilder = new StringBuilder(100);

		string[] attributes = attributeString.Split(' ');

		foreach (var attribute in attributes)
		{
			var str = attribute.Trim();
			if (str.Length == 0)
			{
				continue;
			}

			// Style words are stored as written, because the match ignores case.
			if (stringStyleMap.ContainsKey(str))
			{
				attributeList.Add(str);
			}

			foreach (var word in specialWords)
			{
				// This is a case-sensitive prefix match, so one word can match several special
				// words, and each match is appended.
				if (str.StartsWith(word))
				{
					stringBuilder.Append(' ').Append(word);
				}
			}
		}

		if (stringBuilder.Length > 0)
		{
			// Removes the leading space added before the first matched word.
			stringBuilder.Remove(0, 1);
			fontWeight = stringBuilder.ToString();
		}
	}

	/// <summary>
	/// Creates the table of font elements.
	/// </summary>
	/// <param name="name">The name of the font.</param>
	/// <returns>The table of single-character strings.</returns>
	private static ArrayValue ParseFontElements(string name)
	{
		// Slot i holds the one-character string with code i, for i in 0..255.
		var glyphs = new ArrayValue(256);
		for (var i = 0; i < glyphs.Length; i++)
		{
			glyphs[i] = new string((char) i, 1);
		}

		return glyphs;
	}

	#endregion
}
#endregion
