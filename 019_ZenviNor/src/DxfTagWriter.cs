/*
 * Writes CAD attributes as pairs of text lines, a group code line followed by a value line, into a
 * StreamContainer. Each typed SetAttribute overload formats its value to a string and hands it to
 * SetAttribute(int, string). That method picks the encoding for the group code, escapes control
 * characters and, when alignValues is set, right-aligns short values. Doubles use a format pattern
 * that the constructor picks once from the rasterization quality.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.ImageOptions;

internal sealed class DxfTagWriter : ICadAttributeWriter
{
	private RasterizationQualityValue quality;

	private string doubleFormat;

	private Encoding defaultEncoding = Encoding.ASCII;

	private Encoding textEncoding;

	/// <summary>
	/// When false, PadValue never adds spaces and only appends the line break where asked.
	/// </summary>
	private readonly bool alignValues;

	private StreamContainer stream;

	/// <summary>
	/// Caches for IsTextGroupCode. After its first lookup a group code sits in exactly one of the
	/// two sets, so the enum and type checks run once per code.
	/// </summary>
	private HashSet<int> textGroupCodes = new HashSet<int>();

	private HashSet<int> otherGroupCodes = new HashSet<int>();

	public DxfTagWriter(StreamContainer stream, RasterizationQualityValue quality, Encoding textEncoding, bool alignValues)
	{
		this.stream = stream;
		this.quality = quality;
		this.textEncoding = textEncoding;
		this.alignValues = alignValues;
		// Runs last because BuildDoubleFormat reads quality, which must already be assigned.
		doubleFormat = BuildDoubleFormat();
	}

	public void SetAttribute(CadEntityAttribute attribute, bool value)
	{
		SetAttribute(attribute, FormatValue(value));
	}

	public void SetAttribute(CadEntityAttribute attribute, double value, bool highPrecision)
	{
		SetAttribute(attribute, FormatValue(value, highPrecision));
	}

	public void SetAttribute(CadEntityAttribute attribute, long value)
	{
		SetAttribute(attribute, FormatValue(value));
	}

	public void SetAttribute(CadEntityAttribute attribute, short value)
	{
		SetAttribute(attribute, FormatValue(value));
	}

	public void SetAttribute(CadEntityAttribute attribute, string value)
	{
		SetAttribute((int)attribute, value);
	}

	public void SetAttribute(CadEntityAttribute attribute, int value)
	{
		SetAttribute(attribute, FormatValue(value));
	}

	public void SetAttribute(CadEntityAttribute attribute, CadParameter value, bool highPrecision = false)
	{
		SetAttribute(attribute, FormatValue(value, highPrecision));
	}

	/// <summary>
	/// The code is right-aligned to width 3, so 8 becomes '  8' when aligned. The value gets width
	/// 1, which only adds the line break; numeric values arrive already padded by FormatValue.
	/// </summary>
	public void SetAttribute(int groupCode, string value)
	{
		bool isText = IsTextGroupCode(groupCode);
		WriteLine(groupCode.ToString(CultureInfo.InvariantCulture), 3, false);
		WriteLine(value, 1, isText);
	}

	/// <summary>
	/// Replaces each occurrence of two resource strings with one shared replacement before the
	/// value is written.
	/// </summary>
	public void SetSanitizedAttribute(CadEntityAttribute attribute, string value)
	{
		string replaced = value.Replace(ResourceStrings2.GetString(-923319957), ResourceStrings2.GetString(-923319949)).Replace(ResourceStrings2.GetString(-923319942), ResourceStrings2.GetString(-923319949));
		SetAttribute(attribute, replaced);
	}

	/// <summary>
	/// Only codes defined in CadEntityAttribute whose group code type is String, String255,
	/// StringEx or ArbitraryText count as text. Codes that are not defined in the enum are treated
	/// as non-text.
	/// </summary>
	private bool IsTextGroupCode(int groupCode)
	{
		if (otherGroupCodes.Contains(groupCode))
		{
			return false;
		}

		if (textGroupCodes.Contains(groupCode))
		{
			return true;
		}

		if (!Enum.IsDefined(typeof(CadEntityAttribute), groupCode))
		{
			otherGroupCodes.Add(groupCode);
			return false;
		}

		CadConsts.CadGroupCodeTypes cadGroupCodeTypes = CadParameterFactory.GetGroupCodeType(groupCode);
		if (cadGroupCodeTypes == CadConsts.CadGroupCodeTypes.String || cadGroupCodeTypes == CadConsts.CadGroupCodeTypes.String255 || cadGroupCodeTypes == CadConsts.CadGroupCodeTypes.StringEx || cadGroupCodeTypes == CadConsts.CadGroupCodeTypes.ArbitraryText)
		{
			textGroupCodes.Add(groupCode);
			return true;
		}

		otherGroupCodes.Add(groupCode);
		return false;
	}

	private void WriteLine(string value, int width, bool isText)
	{
		// Text group codes use the encoding given to the constructor; group codes and all other
		// values use ASCII.
		Encoding encoding = (isText ? textEncoding : defaultEncoding);
		string escaped = EscapeControlChars(value, encoding);
		string text = PadValue(escaped, width, true);
		stream.Write(encoding.GetBytes(text));
	}

	/// <summary>
	/// Copies runs of ordinary characters and replaces each control character below space with a
	/// caret plus the character 64 higher; DEL becomes '^?'. For 'A\tB' the tab (9) becomes '^I'
	/// (73), giving 'A^IB'. Null or empty input is returned unchanged.
	/// </summary>
	public static string EscapeControlChars(string value, Encoding encoding)
	{
		if (string.IsNullOrEmpty(value))
		{
			return value;
		}

		int runLength = 0;
		StringBuilder stringBuilder = new StringBuilder();
		int runStart = 0;
		foreach (char c in value)
		{
			if (c == '\u007f' || c < ' ')
			{
				string run = value.Substring(runStart, runLength);
				stringBuilder.Append(run);
				stringBuilder.Append('^');
				if (c == '\u007f')
				{
					stringBuilder.Append('?');
				}
				else
				{
					stringBuilder.Append((char)(c + 64));
				}

				// Moves the run start past the current run and the control character just handled.
				runStart += runLength + 1;
				runLength = 0;
			}
			else
			{
				runLength++;
			}
		}

		if (runLength > 0)
		{
			string rest = value.Substring(runStart, runLength);
			stringBuilder.Append(rest);
		}

		return stringBuilder.ToString();
	}

	private string PadValue(string value, int width, bool appendNewLine)
	{
		// No spaces are added when alignment is off, when the value is empty or when it already
		// fills the width. Otherwise spaces are prepended, so '5' at width 3 becomes '  5'.
		if (!alignValues || string.IsNullOrEmpty(value) || value.Length >= width)
		{
			return appendNewLine ? (value + Environment.NewLine) : value;
		}

		string padding = new string(' ', width - value.Length);
		StringBuilder stringBuilder = new StringBuilder(width);
		stringBuilder.Append(padding);
		stringBuilder.Append(value);
		if (appendNewLine)
		{
			stringBuilder.Append(Environment.NewLine);
		}

		return stringBuilder.ToString();
	}

	private string FormatValue(bool value)
	{
		return PadValue(value ? ResourceStrings2.GetString(-923326934) : ResourceStrings2.GetString(-923332216), 6, false);
	}

	private string FormatValue(short value)
	{
		return PadValue(value.ToString(), 6, false);
	}

	private string FormatValue(double value, bool highPrecision)
	{
		// Zero skips FormatDouble and uses a fixed resource string.
		string text = ((value == 0.0) ? ResourceStrings2.GetString(-923320000) : FormatDouble(value, highPrecision));
		return PadValue(text, 3, false);
	}

	private string FormatValue(int value)
	{
		return PadValue(value.ToString(CultureInfo.InvariantCulture), 9, false);
	}

	private string FormatValue(long value)
	{
		return PadValue(value.ToString(CultureInfo.InvariantCulture), 20, false);
	}

	/// <summary>
	/// High precision applies a resource pattern with invariant culture and removes a resource
	/// substring. Otherwise doubleFormat is applied with the current culture and each comma becomes
	/// a dot. A result holding one resource marker is redone with 18 '#' digit places. A result
	/// lacking a second marker either gets one substring replaced or a suffix appended.
	/// </summary>
	private string FormatDouble(double value, bool highPrecision)
	{
		string text = string.Empty;
		if (highPrecision)
		{
			text = value.ToString(ResourceStrings2.GetString(-923319978), CultureInfo.InvariantCulture).Replace(',', '.').Replace(ResourceStrings2.GetString(-923319972), string.Empty);
		}
		else
		{
			text = value.ToString(doubleFormat).Replace(',', '.');
		}

		if (text.Contains(ResourceStrings2.GetString(-923320028)))
		{
			text = value.ToString(ResourceStrings2.GetString(-923320021) + new string('#', 18)).Replace(',', '.');
		}

		if (!text.Contains(ResourceStrings2.GetString(-923333581)))
		{
			if (text.Contains(ResourceStrings2.GetString(-923320014)))
			{
				text = text.Replace(ResourceStrings2.GetString(-923320014), ResourceStrings2.GetString(-923320006));
			}
			else
			{
				text += ResourceStrings2.GetString(-923327097);
			}
		}

		return text;
	}

	/// <summary>
	/// High quality uses a fixed resource pattern. Low appends two '#' digit places to a resource
	/// prefix, and every other quality appends four.
	/// </summary>
	private string BuildDoubleFormat()
	{
		if (quality == RasterizationQualityValue.High)
		{
			return ResourceStrings2.GetString(-923327055);
		}

		int digits = (quality == RasterizationQualityValue.Low) ? 2 : 4;
		return ResourceStrings2.GetString(-923320021) + new string('#', digits);
	}

	/// <summary>
	/// String and long values come back unpadded. Int, double, bool and short get the same padding
	/// as their direct overloads, and any other parameter type yields an empty string.
	/// </summary>
	private string FormatValue(CadParameter parameter, bool highPrecision)
	{
		if (parameter is CadStringParameter)
		{
			return ((CadStringParameter)parameter).Value;
		}

		if (parameter is CadLongParameter)
		{
			return ((CadLongParameter)parameter).Value.ToString(CultureInfo.InvariantCulture);
		}

		if (parameter is CadIntParameter)
		{
			int value = ((CadIntParameter)parameter).Value;
			return PadValue(value.ToString(CultureInfo.InvariantCulture), 9, false);
		}

		if (parameter is CadDoubleParameter)
		{
			return FormatValue(((CadDoubleParameter)parameter).Value, highPrecision);
		}

		if (parameter is CadBoolParameter)
		{
			return FormatValue(((CadBoolParameter)parameter).Value);
		}

		if (parameter is CadShortParameter)
		{
			return FormatValue(((CadShortParameter)parameter).Value);
		}

		return string.Empty;
	}

	/// <summary>
	/// Splits data into values of 127 bytes (254 halved), writing each byte as text in one of two
	/// resource formats; Cad090 and Cad070 use the first. For 300 bytes that gives three values of
	/// 127, 127 and 46 bytes, and empty data writes nothing.
	/// </summary>
	public void SetBinaryAttribute(CadEntityAttribute attribute, byte[] data)
	{
		int chunkSize = 254;
		int index = 0;
		string text = string.Empty;
		chunkSize /= 2;
		while (index < data.Length)
		{
			if (attribute == CadEntityAttribute.Cad090 || attribute == CadEntityAttribute.Cad070)
			{
				text = text + data[index].ToString(ResourceStrings2.GetString(-923320064));
			}
			else
			{
				text = text + data[index].ToString(ResourceStrings2.GetString(-923323155));
			}

			index++;
			if (index % chunkSize == 0)
			{
				SetAttribute(attribute, text);
				text = string.Empty;
			}
		}

		if (!string.IsNullOrEmpty(text))
		{
			SetAttribute(attribute, text);
		}
	}
}
