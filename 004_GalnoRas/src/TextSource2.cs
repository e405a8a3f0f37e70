/*
 * Forward cursor over a string that starts at a fixed position and never moves back before it.
 * currentIndex points at the next unread character, so the last read one sits at currentIndex - 1.
 * Reads past the end return char.MaxValue, looks before the start return char.MinValue, and the
 * index getters return -1 in those cases.
 */
using System;

internal sealed class TextSource2 : ComponentValueBase
{
	private readonly string source;

	private readonly int initialIndex;

	private int currentIndex;

	internal TextSource2(string sourceStr, int position)
	{
		if (string.IsNullOrEmpty(sourceStr))
		{
			throw new ArgumentException("Source string cannot be NULL or empty", "source");
		}

		if (position < 0)
		{
			throw new ArgumentOutOfRangeException("initialPosition", position, "Initial position is 0-based and cannot be negative");
		}

		if (position >= sourceStr.Length)
		{
			throw new ArgumentOutOfRangeException("initialPosition", position, "Initial position cannot exceed the length of the input source string");
		}

		source = sourceStr;
		initialIndex = position;
		currentIndex = position;
	}

	public SubstringView Range
	{
		get
		{
			return SubstringView.CreateFromStart(source, initialIndex);
		}
	}

	internal int GetInitialIndex()
	{
		return initialIndex;
	}

	internal string GetSource()
	{
		return source;
	}

	public bool IsAtBeginning()
	{
		return currentIndex == initialIndex;
	}

	public bool IsAtEnd()
	{
		return currentIndex == source.Length;
	}

	public int GetCurrentIndex()
	{
		if (IsAtBeginning())
		{
			return -1;
		}

		return currentIndex - 1;
	}

	public int GetNextIndex()
	{
		if (IsAtEnd())
		{
			return -1;
		}

		return currentIndex;
	}

	public int GetCharactersRead()
	{
		if (IsAtBeginning())
		{
			return 0;
		}

		if (IsAtEnd())
		{
			return source.Length - initialIndex;
		}

		return currentIndex - initialIndex;
	}

	internal char Read()
	{
		if (IsAtEnd())
		{
			return char.MaxValue;
		}

		char nextChar = source[currentIndex];
		currentIndex = currentIndex + 1;
		return nextChar;
	}

	internal bool MoveByCharacters(int count)
	{
		if (count < 0)
		{
			throw new ArgumentOutOfRangeException("count");
		}

		if (IsAtEnd())
		{
			return false;
		}

		// Clamps at the end of the string and returns false when the move lands on the end, e.g.
		// length 5, index 3, count 4 gives index 5 and false.
		currentIndex = Math.Min(currentIndex + count, source.Length);
		return !IsAtEnd();
	}

	internal char Peek()
	{
		if (IsAtEnd())
		{
			return char.MaxValue;
		}

		return source[currentIndex];
	}

	internal char GetCharAtRight(int index)
	{
		if (index == 0)
		{
			return PeekCurrentCharacter();
		}

		if (index < 0)
		{
			// A negative offset reaches back from the last read character: after reading 2
			// characters, -1 is the one before it, and -2 falls before the start and gives
			// MinValue.
			if (IsAtBeginning() || GetCharactersRead() + index < 1)
			{
				return char.MinValue;
			}

			return source[GetCurrentIndex() + index];
		}

		// Positive offsets count from the last read character, or from just before the start when
		// nothing is read yet, so index 1 before any read is the start character.
		int pivotIndex = IsAtBeginning() ? initialIndex - 1 : GetCurrentIndex();

		return IsAtEnd() || pivotIndex + index >= source.Length ? char.MaxValue : source[pivotIndex + index];
	}

	internal char PeekCurrentCharacter()
	{
		if (IsAtBeginning())
		{
			return char.MinValue;
		}

		return source[currentIndex - 1];
	}

	internal int NeteToBeginnig(int stepsNumber)
	{
		if (stepsNumber < 0)
		{
			throw new ArgumentOutOfRangeException("stepsNumber");
		}

		if (stepsNumber == 0 || IsAtBeginning())
		{
			return 0;
		}

		int oldIndex = currentIndex;
		// Moves back at most to the start position and returns the steps actually taken.
		int newIndex = oldIndex - stepsNumber;
		if (newIndex < initialIndex)
		{
			newIndex = initialIndex;
		}

		currentIndex = newIndex;
		return oldIndex - newIndex;
	}

	public string PeekToEnd()
	{
		if (IsAtEnd())
		{
			return string.Empty;
		}

		string results = source.Substring(currentIndex);
		currentIndex = source.Length;
		return results;
	}

	public bool ReadString(string token, bool eatToken)
	{
		if (string.IsNullOrEmpty(token))
		{
			throw new ArgumentException("Specified token cannot be NULL or empty", "token");
		}

		if (IsAtEnd())
		{
			return false;
		}

		int indexOfToken = source.IndexOf(token, currentIndex, StringComparison.Ordinal);
		if (indexOfToken == -1)
		{
			// A missing token consumes the rest of the input.
			currentIndex = source.Length;
			return false;
		}

		if (eatToken)
		{
			currentIndex = indexOfToken + token.Length;
		}
		else
		{
			currentIndex = indexOfToken;
		}

		return true;
	}
}
