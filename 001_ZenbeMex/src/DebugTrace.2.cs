/*
 * Writes a debug trace log to a file and renders text with control and special characters escaped.
 * StartLog sets the shared LogPath and IsEnabled state and deletes any old file, so it must run
 * before TraceLine produces output. TraceLine reopens, appends to and closes the file on every
 * call, indenting each line by the shared indentLevel. IncreaseIndent and DecreaseIndent change
 * that level. EscapeText and EscapeBuffer pass each character through EscapeChar. TraceRangePairs
 * uses both to log matching ranges of two strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenbeMex;

internal static class DebugTrace
{
	/// <summary>
	/// For each block, czrv and czrx give the start and length in first, and czrw and czry give
	/// them in second. Each block writes two lines. Substring throws if a range runs past the end
	/// of its string.
	/// </summary>
	internal static void TraceRangePairs(string first, string second, IEnumerable<DiffBlock> blocks)
	{
		foreach (DiffBlock r in blocks)
		{
			string s = first.Substring(r.czrv, r.czrx);
			string s2 = second.Substring(r.czrw, r.czry);
			DebugTrace.TraceLine(string.Format(StringTable.cgza(1247276534), r.czrv, r.czrx, DebugTrace.EscapeText(s)));
			DebugTrace.TraceLine(string.Format(StringTable.cgza(1247276499), r.czrw, r.czry, DebugTrace.EscapeText(s2)));
		}
	}

	internal static void TraceLine(string text)
	{
		if (!DebugTrace.IsEnabled)
		{
			return;
		}
		// Round-tripping through traceEncoding drops every character the encoding cannot
		// represent, because the encoder's replacement fallback is the empty string.
		string @string = DebugTrace.traceEncoding.GetString(DebugTrace.traceEncoding.GetBytes(text));
		// Output is written only when StringHelper.dwlf accepts LogPath, the same test StartLog
		// applies to the path.
		if (StringHelper.dwlf(DebugTrace.LogPath))
		{
			TextWriter textWriter = File.AppendText(DebugTrace.LogPath);
			// Splitting on '\n' lets every line get its own indent. Text ending in '\n' writes a
			// final blank line.
			foreach (string s in @string.Split(new char[]
			{
				'\n'
			}))
			{
				// Each level adds 4 spaces, so indentLevel 2 pads each line with 8 spaces. A zero
				// or negative level writes no padding.
				if (DebugTrace.indentLevel > 0)
				{
					textWriter.Write(string.Empty.PadLeft(DebugTrace.indentLevel * 4));
				}
				textWriter.WriteLine(s);
			}
			textWriter.Flush();
			textWriter.Close();
		}
	}

	internal static string EscapeText(string text)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < text.Length; i++)
		{
			stringBuilder.Append(DebugTrace.EscapeChar(text[i]));
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// The length comes from input.avid() and characters come from the indexer, so the whole buffer
	/// is escaped without first being copied to a string.
	/// </summary>
	internal static string EscapeBuffer(SequenceInput input)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < input.avid(); i++)
		{
			stringBuilder.Append(DebugTrace.EscapeChar(input[i]));
		}
		return stringBuilder.ToString();
	}

	private static string EscapeChar(char c)
	{
		if (c == '\0')
		{
			return StringTable.cgza(1247276472);
		}
		if (c == '\a')
		{
			return StringTable.cgza(1247276471);
		}
		if (c == '\b')
		{
			return StringTable.cgza(1247189111);
		}
		if (c == '\t')
		{
			return StringTable.cgza(1247189139);
		}
		if (c == '\n')
		{
			return StringTable.cgza(1247189130);
		}
		if (c == '\v')
		{
			return StringTable.cgza(1247276462);
		}
		if (c == '\f')
		{
			return StringTable.cgza(1247189112);
		}
		if (c == '\r')
		{
			return StringTable.cgza(1247189121);
		}
		if (c == '\\')
		{
			return StringTable.cgza(1247031642);
		}
		if (c == '\uE00F')
		{
			return StringTable.cgza(1247276453);
		}
		if (c == '\uE10E')
		{
			return StringTable.cgza(1247276432);
		}
		if (c == '\uE10D')
		{
			return StringTable.cgza(1247276418);
		}
		if (c == '\uE010')
		{
			return StringTable.cgza(1247276413);
		}
		if (c == '\uE008')
		{
			return StringTable.cgza(1247276399);
		}
		if (c == '\uE018')
		{
			return StringTable.cgza(1247276382);
		}
		if (c == '\uE021')
		{
			return StringTable.cgza(1247276362);
		}
		if (c == '\uE022')
		{
			return StringTable.cgza(1247276347);
		}
		if (c == '\uE023')
		{
			return StringTable.cgza(1247276340);
		}
		if (c == '\uE024')
		{
			return StringTable.cgza(1247276325);
		}
		if (c == '\uE003')
		{
			return StringTable.cgza(1247276310);
		}
		if (c == '\uE004')
		{
			return StringTable.cgza(1247276290);
		}
		if (c == '\uE013')
		{
			return StringTable.cgza(1247276285);
		}
		if (c == '\uE025')
		{
			return StringTable.cgza(1247276265);
		}
		if (c == '\uE019')
		{
			return StringTable.cgza(1247276250);
		}
		if (c == '\uE014')
		{
			return StringTable.cgza(1247276244);
		}
		if (c == '\uE016')
		{
			return StringTable.cgza(1247276224);
		}
		if (c == '\uE017')
		{
			return StringTable.cgza(1247276220);
		}
		if (c == '\uEC00')
		{
			return StringTable.cgza(1247276206);
		}
		if (CharClassifier.aiak(c))
		{
			return string.Format(StringTable.cgza(1247276186), c - 0xEC00);
		}
		if (CharClassifier.aiam(c))
		{
			return string.Format(StringTable.cgza(1247276169), c - 0xE200);
		}
		if (CharClassifier.aian(c))
		{
			return string.Format(StringTable.cgza(1247276158), c - 0xE400);
		}
		if (CharClassifier.aiaq(c))
		{
			return string.Format(StringTable.cgza(1247276128), c - 0xE600);
		}
		if (CharClassifier.aiao(c))
		{
			return string.Format(StringTable.cgza(1247276106), c - 0xE800);
		}
		if (CharClassifier.aiar(c))
		{
			return string.Format(StringTable.cgza(1247276092), c - 0xEA00);
		}
		// Tab, newline and the other control characters handled above never get here. Other values
		// below space are formatted with their numeric code, so 0x01 gives 1.
		if (c < ' ')
		{
			return string.Format(StringTable.cgza(1247276070), (int)c);
		}
		// ASCII from space to 0x7F and any letter or digit pass through unchanged. Anything else
		// is formatted with its numeric code.
		if (c < '\u0080' || char.IsLetterOrDigit(c))
		{
			return c.ToString();
		}
		return string.Format(StringTable.cgza(1247276055), (int)c);
	}

	/// <summary>
	/// Always throws, with node.NodeType in the message.
	/// </summary>
	internal static void ThrowForNode(Node node)
	{
		throw new InvalidOperationException(string.Format(StringTable.cgza(1247276032), node.NodeType));
	}

	internal static void IncreaseIndent()
	{
		DebugTrace.indentLevel++;
	}

	internal static void DecreaseIndent()
	{
		DebugTrace.indentLevel--;
	}

	/// <summary>
	/// An accepted path turns tracing on and deletes any existing file, so the log starts empty. A
	/// rejected path turns tracing off but leaves LogPath at its previous value.
	/// </summary>
	internal static void StartLog(string path)
	{
		if (StringHelper.dwlf(path))
		{
			DebugTrace.IsEnabled = true;
			DebugTrace.LogPath = path;
			if (File.Exists(DebugTrace.LogPath))
			{
				File.Delete(DebugTrace.LogPath);
				return;
			}
		}
		else
		{
			DebugTrace.IsEnabled = false;
		}
	}

	internal static string LogPath;

	/// <summary>
	/// Shared by every trace call. DecreaseIndent does not stop at zero.
	/// </summary>
	private static int indentLevel;

	internal static bool IsEnabled = false;

	internal static bool IsVerbose = false;

	/// <summary>
	/// Unencodable characters are dropped when encoding. Decoding invalid bytes throws.
	/// </summary>
	private static readonly Encoding traceEncoding = Encoding.GetEncoding(StringTable.cgza(1247039211), new EncoderReplacementFallback(string.Empty), new DecoderExceptionFallback());
}
