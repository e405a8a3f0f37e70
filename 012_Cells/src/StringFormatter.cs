/*
 * Builds short strings from a StringPool keyed by negative integers. Each method looks up its own
 * key and routes the result through PassThrough, an identity function. Depending on the method,
 * the pooled text is returned alone or followed by a char, an int or caller text. FormatBytesHex
 * formats a run of bytes one at a time with a pooled format string. It then adds a pooled prefix
 * and the encoding's name and code page. The class has no state, so calls may come in any order.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Globalization;

internal sealed class StringFormatter
{
	/// <summary>
	/// Returns its argument unchanged, so each result equals the raw pool lookup plus whatever the
	/// method appends.
	/// </summary>
	internal static string PassThrough(string text)
	{
		return text;
	}
	internal static string PrefixChar(char value)
	{
		// String plus char concatenates the character itself, not its numeric code.
		return StringPool.Lookup(-187773126) + value;
	}
	internal static string SuffixChar(char value)
	{
		return StringPool.Lookup(-187773153) + value;
	}
	/// <summary>
	/// With no argument, the key alone decides which pooled string comes back.
	/// </summary>
	internal static string GetBasePrefix()
	{
		return PassThrough(StringPool.Lookup(-187772941));
	}
	internal static string GetBaseSuffix()
	{
		return PassThrough(StringPool.Lookup(-187772980));
	}
	internal static string GetAltPrefix()
	{
		return PassThrough(StringPool.Lookup(-187772962));
	}
	internal static string AppendText(string text)
	{
		// A null text counts as empty in concatenation, so the result is then just the pooled
		// prefix.
		return PassThrough(StringPool.Lookup(-187773013)) + text;
	}
	internal static string AppendAltText(string text)
	{
		return PassThrough(StringPool.Lookup(-187773050)) + text;
	}
	internal static string GetSecondaryPrefix()
	{
		return PassThrough(StringPool.Lookup(-187773340));
	}
	internal static string FormatBytesHex(byte[] bytes, int count, Encoding encoding)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Reads bytes[0] through bytes[count - 1]. A count larger than the array throws
		// IndexOutOfRangeException, and a count of 0 or less leaves the builder empty.
		for (int i = 0; i < count; i++)
		{
			// InvariantCulture keeps each byte's text independent of the thread's culture.
			stringBuilder.Append(string.Format(CultureInfo.InvariantCulture, StringPool.Lookup(-187773314), new object[]
			{
				bytes[i]
			}));
		}
		// The name and code page follow the byte text with nothing between them. For UTF8Encoding,
		// the result ends with its EncodingName followed directly by 65001.
		return PassThrough(StringPool.Lookup(-187773374)) + stringBuilder.ToString() + encoding.EncodingName + encoding.CodePage;
	}
	internal static string GetSeparator()
	{
		return PassThrough(StringPool.Lookup(-187773405));
	}
	internal static string AppendSecondaryText(string text)
	{
		return PassThrough(StringPool.Lookup(-187773437)) + text;
	}
	internal static string GetTerminator()
	{
		return PassThrough(StringPool.Lookup(-187773415));
	}
	internal static string GetHeaderText()
	{
		return PassThrough(StringPool.Lookup(-187773187));
	}
	internal static string GetFooterText()
	{
		return PassThrough(StringPool.Lookup(-187773232));
	}
	internal static string GetLabelText()
	{
		return PassThrough(StringPool.Lookup(-187773258));
	}
	internal static string GetCaptionText()
	{
		return PassThrough(StringPool.Lookup(-187773299));
	}
	internal static string GetTitleText()
	{
		return PassThrough(StringPool.Lookup(-187773287));
	}
	internal static string GetMessageText()
	{
		return PassThrough(StringPool.Lookup(-187776661));
	}
	internal static string GetDetailText()
	{
		return PassThrough(StringPool.Lookup(-187776703));
	}
	internal static string GetKeyText()
	{
		return PassThrough(StringPool.Lookup(-187776675));
	}
	internal static string GetValueText()
	{
		return PassThrough(StringPool.Lookup(-187776721));
	}
	internal static string GetNameText()
	{
		return PassThrough(StringPool.Lookup(-187776712));
	}
	internal static string GetTypeText()
	{
		return PassThrough(StringPool.Lookup(-187776750));
	}
	internal static string GetPathText()
	{
		return PassThrough(StringPool.Lookup(-187776536));
	}
	internal static string GetUrlText()
	{
		return PassThrough(StringPool.Lookup(-187776513));
	}
	internal static string AppendLabelText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776563)) + text;
	}
	internal static string AppendFooterText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776595)) + text;
	}
	internal static string GetOptionText()
	{
		return PassThrough(StringPool.Lookup(-187776583));
	}
	internal static string GetFilterText()
	{
		return PassThrough(StringPool.Lookup(-187776619));
	}
	internal static string AppendHeaderText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776917)) + text;
	}
	internal static string GetSortText()
	{
		return PassThrough(StringPool.Lookup(-187776951));
	}
	internal static string AppendCaptionText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776991)) + text;
	}
	internal static string AppendTitleText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776965)) + text;
	}
	internal static string PrefixInt(int value)
	{
		// The int is turned into text with the current culture, unlike the invariant bytes above;
		// for example, 42 gives the pooled prefix followed by 42.
		return PassThrough(StringPool.Lookup(-187777001)) + value;
	}
	internal static string SuffixInt(int value)
	{
		return PassThrough(StringPool.Lookup(-187776787)) + value;
	}
	internal static string AppendMessageText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776776)) + text;
	}
	internal static string AppendDetailText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776804)) + text;
	}
	internal static string AppendKeyText(string text)
	{
		return PassThrough(StringPool.Lookup(-187776848)) + text;
	}
	internal static string JoinThreeParts(string first, string second)
	{
		// Only two of the three pieces come from the caller: the pooled prefix, then first, then
		// second, with no separator added.
		return PassThrough(StringPool.Lookup(-187776875)) + first + second;
	}
	internal static string GetRoleText()
	{
		return PassThrough(StringPool.Lookup(-187776148));
	}
	internal static string FormatIntText(int value)
	{
		// The FormatInt methods from here on differ only in which pool key supplies the prefix for
		// the value.
		return PassThrough(StringPool.Lookup(-187776190)) + value;
	}
	internal static string GetScopeText()
	{
		return PassThrough(StringPool.Lookup(-187776218));
	}
	internal static string GetLocaleText()
	{
		return PassThrough(StringPool.Lookup(-187776196));
	}
	internal static string GetRegionText()
	{
		return PassThrough(StringPool.Lookup(-187776235));
	}
	internal static string GetStateText()
	{
		return PassThrough(StringPool.Lookup(-187776032));
	}
	internal static string GetZoneText()
	{
		return PassThrough(StringPool.Lookup(-187776001));
	}
	internal static string GetEraText()
	{
		return PassThrough(StringPool.Lookup(-187776053));
	}
	internal static string GetStageText()
	{
		return PassThrough(StringPool.Lookup(-187776090));
	}
	internal static string FormatIntSecondary(int value)
	{
		return PassThrough(StringPool.Lookup(-187776078)) + value;
	}
	internal static string FormatIntLabel(int value)
	{
		return PassThrough(StringPool.Lookup(-187776113)) + value;
	}
	internal static string FormatIntFooter(int value)
	{
		return PassThrough(StringPool.Lookup(-187776415)) + value;
	}
	internal static string FormatIntHeader(int value)
	{
		return PassThrough(StringPool.Lookup(-187776385)) + value;
	}
	internal static string FormatIntCaption(int value)
	{
		return PassThrough(StringPool.Lookup(-187776426)) + value;
	}
	internal static string FormatIntTitle(int value)
	{
		return PassThrough(StringPool.Lookup(-187776466)) + value;
	}
	internal static string FormatIntMessage(int value)
	{
		return PassThrough(StringPool.Lookup(-187776511)) + value;
	}
	internal static string FormatIntDetail(int value)
	{
		return PassThrough(StringPool.Lookup(-187776287)) + value;
	}
	internal static string FormatIntKey(int value)
	{
		return PassThrough(StringPool.Lookup(-187776314)) + value;
	}
	internal static string FormatIntName(int value)
	{
		// A negative value keeps its minus sign from int formatting after the pooled prefix.
		return PassThrough(StringPool.Lookup(-187776347)) + value;
	}
}
