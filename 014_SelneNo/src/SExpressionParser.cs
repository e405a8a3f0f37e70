/*
 * Turns token text into values. The token's class picks the parser: string data, a double, a radix
 * number, a name with its markers stripped, or a procedure. Procedure text is lexed again, and
 * each token goes back through ParseObject, so nested procedures recurse until the innermost
 * tokens are plain values.
 */
using System;
using System.Collections.Generic;

internal static class SExpressionParser {
	/// <summary> Creates values from string representation. </summary>
	/// <param name="strScript"> String representation of parameters. </param>
	/// <returns> Values from string representation. </returns>
	public static Object ParseObject(String strScript) {
		// A null or empty token throws ArgumentException before any classification.
		if (String.IsNullOrEmpty(strScript))
			throw new ArgumentException(StringTable.GetString(1522928160));

		switch (TokenClassifier.Classify(strScript)) {
			case PostScriptTokenKind.String:
				return StringParsers.ToDataBlock(strScript);
			case PostScriptTokenKind.Number:
				return StringParsers.ParseDouble(strScript);
			case PostScriptTokenKind.RadixNumber:
				return StringParsers.ParseIndexedValue(strScript);
			case PostScriptTokenKind.Procedure:
				return CreateProcedure(strScript);
			case PostScriptTokenKind.Name:
				return StringParsers.StripMarkers(strScript);
			default:
				// The class is computed a second time just to name it in the message.
				throw new NotSupportedException(
					String.Format(StringTable.GetString(1522692728), TokenClassifier.Classify(strScript)));
		}
	}

	private static ObjectArrayList CreateProcedure(String scripts) {
		IEnumerable<Object> objects;
		if (!String.IsNullOrEmpty(scripts)) {
			objects = ParseTokens(
				new PdfLexer(AsciiBytes.ToBytesTrimmed(scripts.Trim())));
		}
		else {
			objects = new List<Object>(0);
		}

		// Procedures come back as read-only ObjectArrayList instances with dqso set to true.
		ObjectArrayList result = new ObjectArrayList(objects);
		result.SetReadOnly(true);
		result.dqso = true;

		return result;
	}

	public static IEnumerable<Object> ParseTokens(
		PdfLexer tokenizer) {
		List<Object> list = new List<Object>();
		String tString;
		// Reads until the lexer returns null. Each token is classified again, which is where the
		// recursion happens.
		while ((tString = tokenizer.ReadObject()) != null) {
			list.Add(ParseObject(tString));
		}

		return list;
	}
}
