/*
 * Keeps a text together with one state code and one annotation dictionary per character, plus a
 * movable cursor, CurrentIndex. ApplyAnnotation writes a key/value pair over a range of positions
 * and adjusts the state codes at the range edges. Resolve and TryResolve then scan forward or
 * backward from the cursor to where a run of equal values for a key ends or starts. Single
 * characters are read from the Characters map. The copy constructor builds a new buffer from a
 * span of another buffer. SetName and ApplyLabel rebuild the per-character data, discarding
 * earlier annotations, states and tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal class TextRunBuffer : IBinaryValueReader
{
	/// <summary>
	/// One entry per character of Text, holding one of the State codes below; sized by Initialize.
	/// </summary>
	internal int[] CellStates;
	internal int CurrentIndex;
	internal string Text;

	private int leadingIndex;
	private int trailingIndex;
	private string label = string.Empty;

	internal Dictionary<int, char> Characters = new Dictionary<int, char>();
	private Hashtable tags = new Hashtable();
	internal List<Dictionary<TextRunBuffer, object>> Annotations = new List<Dictionary<TextRunBuffer, object>>();

	public TextRunBuffer()
	{
	}

	/// <summary>
	/// Text starts empty, so this buffer has no cells or annotations until SetName supplies text.
	/// </summary>
	public TextRunBuffer(string sourceString)
	{
		if (!GetTable().ContainsKey(sourceString))
		{
			GetTable().Add(sourceString, string.Empty);
		}

		Text = string.Empty;
		Initialize();
	}

	public TextRunBuffer(TextRunBuffer unit)
	{
		Initialize(unit);
	}

	/// <summary>
	/// State codes: 0 empty, 1 skip, 2 trailing, 3 leading; GetOffset and ReadLength step over
	/// cells marked StateSkip.
	/// </summary>
	internal static int StateTrailing = 2;
	internal static int StateLeading = 3;
	internal static int StateSkip = 1;
	internal static int StateEmpty = 0;

	public virtual void SetName(string value)
	{
		Text = value;
		Initialize();
	}

	public virtual void ApplyLabel(string value)
	{
		Initialize();
		label = value;
	}

	/// <summary>
	/// Returns a shallow copy, so callers that change the result leave tags unchanged.
	/// </summary>
	public virtual Hashtable GetTable()
	{
		return new Hashtable(tags);
	}

	/// <summary>
	/// The cursor must lie within 0 to Text.Length - 1, otherwise the list indexer throws.
	/// </summary>
	public virtual IDictionary GetDictionary()
	{
		return Annotations[CurrentIndex];
	}

	/// <summary>
	/// Returns the first index after the cursor that isn't StateSkip: states [0,1,1,0] with the
	/// cursor at 0 give 3; if only skip cells follow, the scan runs off the array and throws.
	/// </summary>
	public virtual int GetOffset()
	{
		var tempIndex = CurrentIndex;
		do
		{
			tempIndex++;
		} while (CellStates[tempIndex] == StateSkip);

		return tempIndex;
	}

	/// <summary>
	/// Unlike GetOffset, this checks the cursor cell itself, then moves backward to the nearest
	/// cell that isn't StateSkip: states [0,1,1] with the cursor at 2 give 0.
	/// </summary>
	public virtual int ReadLength()
	{
		var tempIndex = CurrentIndex;
		while (CellStates[tempIndex] == StateSkip)
		{
			tempIndex--;
			continue;
		}

		return tempIndex;
	}

	public virtual int ReadPosition() => leadingIndex;
	public virtual int ReadIndex() => trailingIndex;
	public virtual int GetCurrentIndex() => CurrentIndex;

	public virtual void SetPosition(int i)
	{
		CurrentIndex = i;
	}

	/// <summary>
	/// Start is clamped to zero and end to Text.Length - 1; the cell after end is only read when it
	/// lies inside CellStates.
	/// </summary>
	public virtual void ApplyAnnotation(TextRunBuffer key, object[] values, int start, int end)
	{
		start = System.Math.Max(start, 0);
		end = System.Math.Min(end, Text.Length - 1);

		// When the range starts on a leading cell, the cell before it becomes leading if it was
		// skip and empty otherwise; this reads start - 1, so start must then be at least 1.
		if (CellStates[start] == StateLeading)
		{
			if (CellStates[start - 1] == StateSkip)
			{
				CellStates[start - 1] = StateLeading;
			}
			else
			{
				CellStates[start - 1] = StateEmpty;
			}
		}

		// A leading cell just past the range is reset to empty, and a skip cell there becomes
		// trailing.
		if (end + 1 < CellStates.Length && CellStates[end + 1] == StateLeading)
		{
			CellStates[end + 1] = StateEmpty;
		}
		else if (end + 1 < CellStates.Length && CellStates[end + 1] == StateSkip)
		{
			CellStates[end + 1] = StateTrailing;
		}

		// Values are picked by absolute position, not by offset from start: with values {a, b},
		// range 0..2 gets a, b, b and range 3..5 gets b throughout. Dictionary.Add throws if key
		// is already present at a position.
		for (int i = start; i <= end; i++)
		{
			CellStates[i] = StateEmpty;
			int valueIndex = System.Math.Min(i, values.Length - 1);
			Annotations[i].Add(key, values[valueIndex]);
		}
	}

	public virtual object LookupTag(string text)
	{
		if (tags.ContainsKey(text))
		{
			return tags[text];
		}

		return null;
	}

	/// <summary>
	/// A missing key reads as null through IDictionary. Returns the first index after the cursor
	/// whose value differs from the cursor's, or Annotations.Count at the end: values [x, x, y]
	/// with the cursor at 0 give 2.
	/// </summary>
	public virtual int Resolve(TextRunBuffer key)
	{
		var index = CurrentIndex;
		var current = GetDictionary()[key];
		if (current == null)
		{
			do
			{
				index++;
			} while (index < Annotations.Count && ((IDictionary)Annotations[index])[key] == null);
		}
		else
		{
			do
			{
				index++;
			} while (index < Annotations.Count && current.Equals(((IDictionary)Annotations[index])[key]));
		}

		return index;
	}

	public virtual int Resolve(Hashtable hashTable)
	{
		var ipIndex = CurrentIndex;
		do
		{
			ipIndex++;
		} while (hashTable.Equals(Annotations[ipIndex]));
		return ipIndex;
	}

	/// <summary>
	/// Walks back to the first index of the run that holds the cursor: values [y, x, x] with the
	/// cursor at 2 give 1. At the list start the indexer throws ArgumentOutOfRangeException, which
	/// is caught, leaving 0.
	/// </summary>
	public virtual int TryResolve(TextRunBuffer key)
	{
		var ipIndex = CurrentIndex;
		var current = GetDictionary()[key];
		try
		{
			if (current == null)
			{
				while (((IDictionary)Annotations[ipIndex - 1])[key] == null)
				{
					ipIndex--;
				}
			}
			else
			{
				while (current.Equals(((IDictionary)Annotations[ipIndex - 1])[key]))
				{
					ipIndex--;
				}
			}
		}
		catch (ArgumentOutOfRangeException e)
		{
			_ = e.Message;
		}

		return ipIndex;
	}

	public virtual int TryResolve(Hashtable hashtable)
	{
		var ipIndex = CurrentIndex;
		try
		{
			while (hashtable.Equals(Annotations[ipIndex - 1]))
			{
				ipIndex--;
			}
		}
		catch (ArgumentOutOfRangeException e)
		{
			_ = e.Message;
		}

		return ipIndex;
	}

	public virtual char ReadSymbolAlt()
	{
		return Characters[CurrentIndex];
	}

	/// <summary>
	/// Returns '\0' when there are no tags; otherwise unboxes the tag stored under a fixed resource
	/// key, which must hold a char.
	/// </summary>
	public virtual char FindFirstLexeme()
	{
		if (GetTable().Count > 0)
		{
			return (char) GetTable()[ResourceStrings2.GetString(-923332216)];
		}

		return '\0';
	}

	/// <summary>
	/// Reads the key Count - 1, which is the last character only when the keys run contiguously
	/// from 0.
	/// </summary>
	public virtual char ReadChar()
	{
		return Characters[Characters.Count - 1];
	}

	/// <summary>
	/// At the last index it returns the cursor's own character: with five characters and the cursor
	/// at 4 it gives Characters[4].
	/// </summary>
	public virtual char NextChar()
	{
		if (CurrentIndex + 1 <= Characters.Count - 1)
		{
			return Characters[CurrentIndex + 1];
		}

		return Characters[CurrentIndex];
	}

	/// <summary>
	/// At cursor 0 this returns Characters[0] instead of reading a negative key.
	/// </summary>
	public virtual char PeekChar()
	{
		if (CurrentIndex - 1 >= 1)
		{
			return Characters[CurrentIndex - 1];
		}

		return Characters[0];
	}

	/// <summary>
	/// The cursor moves even when the position is out of range; such positions return a space.
	/// </summary>
	public virtual char SetPositionAndReturnChar(int position)
	{
		CurrentIndex = position;
		if (Characters.Count - 1 >= position && position >= 0)
		{
			return Characters[position];
		}

		return ' ';
	}

	/// <summary>
	/// Text must be non-null here; each call replaces tags, annotations and states with fresh empty
	/// ones.
	/// </summary>
	private void Initialize()
	{
		tags = new Hashtable();
		Annotations = new List<Dictionary<TextRunBuffer, object>>();
		for (int i = 0; i < Text.Length; i++)
		{
			Annotations.Add(new Dictionary<TextRunBuffer, object>());
		}

		CellStates = new int[Text.Length];
		for (int i = 0; i < CellStates.Length; i++)
		{
			CellStates[i] = StateEmpty;
		}
	}

	/// <summary>
	/// Length is unit.ReadIndex() - unit.ReadPosition(). The first character is the unit's first
	/// lexeme, and then come the unit's characters at start + 1 onward, so length 3 with start 5
	/// gives [lexeme, Characters[6], Characters[7]]. The cursor is reset to start after each read,
	/// so every position copies the dictionary at start, and the unit is left at start.
	/// </summary>
	private void Initialize(TextRunBuffer unit)
	{
		tags = unit.GetTable();
		var length = unit.ReadIndex() - unit.ReadPosition();
		Annotations = new List<Dictionary<TextRunBuffer, object>>();
		CellStates = new int[length];
		var c = unit.FindFirstLexeme();
		var start = unit.GetCurrentIndex();
		var arr = new char[length];
		for (var i = 0; i < length; i++)
		{
			arr[i] = c;
			CellStates[i] = StateEmpty;
			Annotations.Add(new Dictionary<TextRunBuffer, object>((IDictionary<TextRunBuffer, object>)unit.GetDictionary()));
			unit.SetPosition(start + i);
			c = unit.NextChar();
			unit.SetPosition(start);
		}

		Text = new string(arr);
	}
}
