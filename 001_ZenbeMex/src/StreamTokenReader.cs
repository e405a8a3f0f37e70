/*
 * Tokenizes a seekable byte stream of backslash control words, brace groups and text, leaving each
 * token in the current ValueBuffer. ReadFieldArguments reads one token and, for two names from the
 * string table, either sets the skip count from the word's number or skips that many following
 * tokens. The skip count is pushed at each group start and popped at each group end, so a value
 * set inside a group lasts until it closes. Many steps read a byte too far and undo it with
 * StepBack, so Position must be settable.
 */
using System.IO;

/// <summary>
/// Splits a stream of control words, groups and text into tokens.
/// </summary>
internal class StreamTokenReader
{
	/// <summary>
	/// Ctor.
	/// </summary>
	protected StreamTokenReader(Stream stream)
	{
		mStream = stream;
	}

	/// <summary>
	/// Reads the next token and handles the skip count control words.
	/// </summary>
	internal virtual void ReadFieldArguments()
	{
		ReadToken();

		if (mBuffer.IsName())
		{
			string name = mBuffer.GetAsString();

			if (name == StringTable.GetString(1247410022))
			{
				mSkipCount = mBuffer.ParseInt();
			}
			else if (name == StringTable.GetString(1247167700))
			{
				SkipFallbackCharacters();
			}
		}
	}

	/// <summary>
	/// Skips the stream content until the group of the given depth is closed.
	/// </summary>
	internal void SkipBraceGroup(int depth)
	{
		bool reading = true;
		bool escaped = false;

		// A backslash toggles the escaped flag, so a doubled backslash leaves it off and only a
		// brace after a single backslash leaves depth alone. With depth 1 and input a{b}c}, depth
		// goes 2, 1, 0 and reading stops after the last brace.
		while (reading)
		{
			int character = ReadByte();

			switch (character)
			{
				case -1:
					mBuffer.Reset(TokenKind.EndOfStream);
					reading = false;
					escaped = false;
					break;

				case '\\':
					escaped = !escaped;
					break;

				case '{':
					if (!escaped)
						depth++;
					escaped = false;
					break;

				case '}':
					if (!escaped)
						depth--;
					escaped = false;

					if (depth == 0)
					{
						OnGroupEnd();
						reading = false;
					}
					break;

				default:
					escaped = false;
					break;
			}
		}
	}

	/// <summary>
	/// Skips as many tokens as the current skip count tells.
	/// </summary>
	private void SkipFallbackCharacters()
	{
		if (mSkipCount <= 0)
			return;

		ValueBuffer savedBuffer = mBuffer;
		// Skipped tokens go into the separate argument buffer so the token that triggered the skip
		// stays in mBuffer for the caller.
		mBuffer = mArgumentBuffer;

		BeginCounting();
		while (mRemainingCount > 0)
			ReadToken();
		EndCounting();

		mBuffer = savedBuffer;
	}

	/// <summary>
	/// Gets next token from the stream.
	/// </summary>
	private void ReadToken()
	{
		ApplyPendingRewind();

		int character;
		do
		{
			character = ReadByte();
		} while (character == '\n' || character == '\r');

		switch (character)
		{
			case -1:
				mBuffer.Reset(TokenKind.EndOfStream);
				EndCounting();
				return;
			case '\\':
				ReadControlSymbol();
				return;
			case '{':
				OnGroupStart();
				return;
			case '}':
				OnGroupEnd();
				return;
		}

		StepBack();

		// After a control word whose name was followed by CR LF, a marked buffer makes the
		// following bytes be read as another control word body, and the next ReadToken rewinds
		// over them.
		if (mCrLfAfterNumber && mBuffer.IsMarked())
		{
			ReadMarkedControlWord();
			return;
		}

		ReadText();
	}

	private void ApplyPendingRewind()
	{
		if (mPendingRewind && mBuffer.IsMarked())
		{
			// Moves back over the bytes added since the mark plus one more; for a buffer of 7
			// bytes marked at 3, the stream steps back 5 bytes.
			mStream.Position = mStream.Position - (mBuffer.GetLength() - mMarkedLength) - 1L;
			mBuffer.SetMarked(false);
		}

		mPendingRewind = false;
	}

	private void ReadMarkedControlWord()
	{
		mBuffer.ResetString();
		mMarkedLength = mBuffer.GetLength();
		ReadControlWordBody(ReadByte());
		mPendingRewind = true;
	}

	/// <summary>
	/// Reads what follows a backslash.
	/// </summary>
	private void ReadControlSymbol()
	{
		int character = ReadByte();

		switch (character)
		{
			case -1:
				mBuffer.Reset(TokenKind.EndOfStream);
				EndCounting();
				return;

			case '\n':
			case '\r':
				mBuffer.WriteString(StringTable.GetString(1247410395));
				DecrementCount();
				return;

			case '\'':
				// Both steps back return to the backslash so ReadText decodes the hex escape
				// itself.
				StepBack();
				StepBack();
				ReadText();
				return;

			case '*':
			case '-':
			case ':':
			case '\\':
			case '_':
			case '{':
			case '|':
			case '}':
			case '~':
				ReadControlSymbolChar(character);
				return;

			default:
				ReadControlWord(character);
				return;
		}
	}

	private void OnGroupStart()
	{
		if (mCountingMode)
		{
			// A brace ends a counted skip early; stepping back leaves it to be read again as a
			// normal token once counting is off.
			EndCounting();
			StepBack();
			return;
		}

		mBuffer.Reset(TokenKind.GroupStart);
		mStateStack.Push(mSkipCount);
	}

	private void OnGroupEnd()
	{
		if (mCountingMode)
		{
			EndCounting();
			StepBack();
			return;
		}

		mBuffer.Reset(TokenKind.GroupEnd);

		if (mStateStack.GetCount() > 0)
			mSkipCount = mStateStack.Pop();
	}

	private void ReadControlSymbolChar(int character)
	{
		mBuffer.Reset(TokenKind.ControlWord);
		mBuffer.WriteByte('\\');
		mBuffer.WriteByte(character);
		DecrementCount();
	}

	private void ReadControlWord(int character)
	{
		mBuffer.Reset(TokenKind.ControlWord);
		mBuffer.WriteByte('\\');
		ReadControlWordBody(character);
	}

	/// <summary>
	/// Reads the letters of a control word and its numeric parameter.
	/// </summary>
	private void ReadControlWordBody(int character)
	{
		for (; StringHelper.IsAsciiLetter(character); character = ReadByte())
			mBuffer.WriteByte(character);

		int nameLength = mBuffer.GetLength();

		if (character == '-')
		{
			mBuffer.WriteByte(character);
			character = ReadByte();
		}

		mCrLfAfterNumber = false;
		if (character == '\r')
		{
			if (ReadByte() == '\n')
				mCrLfAfterNumber = true;
			StepBack();
		}

		int previous = character;
		// A dot is written only when a digit follows it, so 1..2 becomes 1.2; a trailing dot is
		// stepped back over and left for the next token.
		for (; StringHelper.IsDigit(character) || character == '.'; character = ReadByte())
		{
			if (character != '.')
			{
				if (previous == '.')
					mBuffer.WriteByte('.');
				mBuffer.WriteByte(character);
			}
			previous = character;
		}

		if (previous == '.')
		{
			StepBack();
			character = '.';
		}

		// A single space after the word is its delimiter and is consumed; any other ending byte is
		// read again later.
		if (character != ' ' && character != -1)
			StepBack();

		// The trailing count covers sign and number, for example 2 for \ab12, whose name part \ab
		// takes 3 bytes.
		mBuffer.SetTrailingBytes(mBuffer.GetLength() - nameLength);

		if (mBuffer.GetAsString() == StringTable.GetString(1247291445))
			ReadBinaryData();

		DecrementCount();
	}

	private void ReadBinaryData()
	{
		int length = mBuffer.ParseInt();
		// The declared length must fit in the bytes left in the stream, otherwise
		// ParseStateException is thrown before any allocation.
		if (length < 0 || length > mStream.Length - mStream.Position)
			throw new ParseStateException("Invalid binary data length.");
		mBuffer.SetCachedBytes(new byte[length]);
		StreamHelper2.ReadExactly(mStream, mBuffer.GetCachedBytes(), 0, length);
	}

	/// <summary>
	/// Reads plain text till the next control word or group border.
	/// </summary>
	private void ReadText()
	{
		mBuffer.Reset(TokenKind.Text);

		while (!mCountingMode || mRemainingCount > 0)
		{
			int character = ReadByte();

			switch (character)
			{
				case -1:
					EndCounting();
					return;

				case '\n':
				case '\r':
					continue;

				case '\\':
					character = ReadByte();
					switch (character)
					{
						case -1:
							EndCounting();
							return;

						case '\'':
							char high = (char)ReadByte();
							char low = (char)ReadByte();
							mBuffer.WriteByte(DecodeHexPair(high, low));
							DecrementCount();
							continue;

						case '\\':
						case '{':
						case '}':
							mBuffer.WriteByte(character);
							// An escaped backslash or brace is written as a literal and ends the
							// text token without being counted.
							return;

						default:
							StepBack();
							StepBack();
							return;
					}

				case '{':
				case '}':
					StepBack();
					return;
			}

			mBuffer.WriteByte(character);
			DecrementCount();
		}
	}

	private static int DecodeHexPair(char high, char low)
	{
		int value;

		if (StringHelper.IsHexDigit(high) && StringHelper.IsHexDigit(low))
		{
			// Two valid digits give high times 16 plus low, so e and 9 give 233.
			value = StringHelper.HexValue(high) << 4 | StringHelper.HexValue(low);
		}
		else
		{
			// An invalid digit counts as 0, and a result below 32 other than line feed or carriage
			// return becomes an underscore: z and 1 give 1, so an underscore, while 4 and z give
			// 64.
			value = HexDigitValue(high) << 4 | HexDigitValue(low);
			if (value < 32 && value != '\n' && value != '\r')
				value = '_';
		}

		return value;
	}

	private static int HexDigitValue(char character)
	{
		if (!StringHelper.IsHexDigit(character))
			return 0;

		return StringHelper.HexValue(character);
	}

	private void BeginCounting()
	{
		mRemainingCount = mSkipCount;
		mCountingMode = true;
	}

	private void EndCounting()
	{
		mRemainingCount = 0;
		mCountingMode = false;
	}

	private void DecrementCount()
	{
		mRemainingCount--;
	}

	private int ReadByte()
	{
		return mStream.ReadByte();
	}

	private void StepBack()
	{
		mStream.Position = mStream.Position - 1L;
	}

	internal virtual ValueBuffer GetCurrentBuffer()
	{
		return mBuffer;
	}

	internal Stream GetStream()
	{
		return mStream;
	}

	private readonly Stream mStream;
	private int mRemainingCount;
	private bool mCountingMode;
	private bool mPendingRewind;
	private bool mCrLfAfterNumber;
	private int mMarkedLength;
	private ValueBuffer mBuffer = new ValueBuffer();
	private readonly ValueBuffer mArgumentBuffer = new ValueBuffer();
	private readonly TableStack mStateStack = new TableStack();
	private int mSkipCount = 1;
}
