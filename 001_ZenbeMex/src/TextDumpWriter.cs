/*
 * Builds JSON-like text in one StringBuilder. Each field writer adds a comma separator when
 * needed, then the quoted name, a colon and the value; most of them skip values that count as
 * missing. Braces and nesting come only through AppendRaw, so callers control the structure.
 * Double, float and decimal values use one shared number format, so the decimal separator does not
 * depend on the current culture.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Helps construct a JSON string.
/// </summary>
internal sealed class TextDumpWriter
{
	private static readonly NumberFormatInfo sNumberFormat;

	static TextDumpWriter()
	{
		// A new NumberFormatInfo does not follow the current culture; the separator set here is
		// used for every double, float and decimal written.
		NumberFormatInfo format = new NumberFormatInfo();
		format.NumberDecimalSeparator = ("\u002e");
		sNumberFormat = format;
	}

	private readonly StringBuilder mStringBuilder = new StringBuilder();

	public TextDumpWriter()
	{
	}

	public override string ToString()
	{
		return mStringBuilder.ToString();
	}

	internal void AppendRaw(string text)
	{
		mStringBuilder.Append(text);
	}

	/// <summary>
	/// Null values and empty ToString output are dropped; the text is written unquoted and
	/// unescaped, so the caller must supply valid JSON for it.
	/// </summary>
	internal void AppendField(string name, object value)
	{
		if (value == null)
			return;

		string text = value.ToString();
		if (text.Length == 0)
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		AppendRaw(text);
	}

	internal void AppendValue(object value)
	{
		if (value == null)
			return;

		// Boxed double, float and decimal values get the invariant separator.
		string text = value is double
			? ((double) value).ToString(sNumberFormat)
			: value is float
			? ((float) value).ToString(sNumberFormat)
			: value is decimal
			? ((decimal) value).ToString(sNumberFormat)
			: value.ToString();

		// An empty string result writes nothing, not even a separator.
		if (text.Length == 0)
			return;
		
		AppendSeparator();
		AppendRaw(text);
	}

	internal void AppendStringField(string name, string value)
	{
		// The value is escaped, so quotes, backslashes or line breaks inside it stay valid JSON.
		if (!StringHelper.IsValid(value))
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		AppendQuoted(Escape(value));
	}

	internal void AppendUIntField(string name, uint value)
	{
		// uint.MaxValue marks an unset value and writes nothing.
		if (value == uint.MaxValue)
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		mStringBuilder.Append(value);
	}

	internal void AppendIntField(string name, int value)
	{
		// int.MinValue and int.MaxValue both mark an unset value.
		if (value == int.MinValue || value == int.MaxValue)
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		mStringBuilder.Append(value);
	}

	internal void AppendBoolField(string name, bool value)
	{
		// Booleans are never skipped.
		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		mStringBuilder.Append(value ? ("\u0074\u0072\u0075\u0065") : ("\u0066\u0061\u006c\u0073\u0065"));
	}

	internal void AppendDoubleField(string name, double value)
	{
		// NaN writes nothing.
		if (double.IsNaN(value))
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append(':');
		mStringBuilder.Append(value.ToString(sNumberFormat));
	}

	internal void AppendList<T>(string name, List<T> value)
	{
		if (value == null || value.Count == 0)
			return;

		AppendSeparator();
		AppendQuoted(name);
		// Each element starts on a new line, which also stops AppendSeparator from adding a comma
		// before it; for example {1, 2} gives "name":[, then a newline and 1, a comma, another
		// newline and 2, then ].
		mStringBuilder.Append("\u003a\u005b");
		foreach (T element in value)
		{
			mStringBuilder.Append('\n');
			AppendValue(element);
			mStringBuilder.Append(',');
		}

		// Removes the comma written after the last element.
		if (value.Count > 0)
			mStringBuilder.Length--;
		mStringBuilder.Append(']');
	}

	internal void AppendArray<T>(string name, T[] value)
	{
		if (value == null || value.Length == 0)
			return;

		AppendSeparator();
		AppendQuoted(name);
		mStringBuilder.Append("\u003a\u005b");
		foreach (T element in value)
		{

			mStringBuilder.Append('\n');
			AppendValue(element);
			mStringBuilder.Append(',');
		}

		if (value.Length != 0)
			mStringBuilder.Length--;
		mStringBuilder.Append(']');
	}

	/// <summary>
	/// No escaping here: names are written as given, and AppendStringField escapes its values
	/// first.
	/// </summary>
	private void AppendQuoted(string text)
	{
		mStringBuilder.Append('"');
		mStringBuilder.Append(text);
		mStringBuilder.Append('"');
	}

	private static string Escape(string text)
	{
		StringBuilder builder = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ')
						builder.Append("\\u").Append(((int) c).ToString("x4", CultureInfo.InvariantCulture));
					else
						builder.Append(c);
					break;
			}
		}
		return builder.ToString();
	}

	private void AppendSeparator()
	{
		// No comma at the very start, right after '{', or right after the newline that the list
		// and array writers put before each element.
		if (mStringBuilder.Length == 0 || mStringBuilder[mStringBuilder.Length - 1] == '{' || mStringBuilder[mStringBuilder.Length - 1] == '\n')
			return;

		mStringBuilder.Append(',');
	}
}
