/*
 * Treats a non-empty buffer as text: it decodes it with Encoding.Default, strips leading and
 * trailing NUL characters, stores the result as the current name and installs a TextBlockParser.
 */
using System;
using System.IO;
using System.Text;

internal sealed class TextContentReader : IReadinessChecker
{
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsReady()
	{
		return false;
	}

	public bool TryRead(ParseState3 state, ref HandlerChain chain)
	{
		if (state.GetBuffer() == null || state.GetBuffer().Length == 0)
		{
			// A null or empty buffer leaves the state untouched.
			return false;
		}

		using (var stream = new MemoryStream(state.GetBuffer()))
		{
			using (var reader = new StreamReader(stream, Encoding.Default))
			{
				state.SetCurrentName(reader.ReadToEnd().Trim('\0'));
			}
		}

		state.SetFormatter(new TextBlockParser());
		return true;
	}
}
