/*
 * Keeps a mutable list of ElementCharacter entries behind the PatternBuilder interface. The
 * explicit interface members cast their ICharSource arguments to ElementCharacter and forward to
 * internal methods, which return this for chaining. Each character added from a char or string
 * gets its style from CloneStyle: a new PropertyBag4 when the source is null, otherwise
 * source.dbya(). ToList wraps the list in a TextContent, which ReplaceText uses to search the
 * current text.
 */
using System;
using System.Collections.Generic;

internal sealed class TextSequenceBuilder : PatternBuilder
{
	private readonly List<ICharSource> items;
	internal TextSequenceBuilder() : this(0) { }

	internal TextSequenceBuilder(TextContent content) : this()
	{
		AddRange(content);
	}

	// Create an empty array.
	internal TextSequenceBuilder(int capacity)
	{
		items = new List<ICharSource>(capacity);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int Count()
	{
		return items.Count;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void AddNode(int count)
	{
		if (Count() == count)
		{
			return;
		}
		if (Count() > count)
		{
			items.RemoveRange(count, items.Count - count);
		}
		else
		{
			while (Count() != count)
			{
				AddNode(ElementCharacter.dbxu);
			}
		}
	}

	ICharSource PatternBuilder.this[int index]
	{
		get { return GetNode(index); }
		// The cast throws InvalidCastException if the value is not an ElementCharacter.
		set { SetNode(index, (ElementCharacter)value); }
	}

	internal ElementCharacter GetNode(int index)
	{
		return (ElementCharacter)items[index];
	}

	internal void SetNode(int index, ElementCharacter character)
	{
		items[index] = (ICharSource)character;
	}

	PatternText PatternBuilder.cdmi()
	{
		return ToList();
	}

	PatternBuilder PatternBuilder.aawc(ICharSource character)
	{
		return AddNode((ElementCharacter)character);
	}
	
	// Appends character to char array.
	internal TextSequenceBuilder AddNode(ElementCharacter character)
	{
		items.Add((ICharSource)character);
		return this;
	}

	PatternBuilder PatternBuilder.aawc(char value, ICharSource source)
	{
		return AddChar(value, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder AddChar(char value, ElementCharacter source)
	{
		return AddCharWithStyle(value, CloneStyle(source));
	}

	PatternBuilder PatternBuilder.aawc(char value, int count, ICharSource source)
	{
		return AddRepeatedChar(value, count, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder AddRepeatedChar(char value, int count, ElementCharacter source)
	{
		// One style object is made and shared by all count copies; a count of zero or less adds
		// nothing.
		PropertyBag4 style = CloneStyle(source);
		for (int i = 0; i < count; i++)
		{
			AddCharWithStyle(value, style);
		}
		return this;
	}

	PatternBuilder PatternBuilder.aawc(PatternText text)
	{
		return AddRange((TextContent)text);
	}
	
	internal TextSequenceBuilder AddRange(TextContent content)
	{
		foreach (ICharSource item in (IEnumerable<ICharSource>)content)
		{
			AddNode((ElementCharacter)item);
		}
		return this;
	}

	PatternBuilder PatternBuilder.aawc(string text, ICharSource source)
	{
		return AddString(text, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder AddString(string text, ElementCharacter source)
	{
		return AddStringWithStyle(text, CloneStyle(source));
	}

	PatternBuilder PatternBuilder.aawc(int index, char value, ICharSource source)
	{
		return InsertChar(index, value, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder InsertChar(int index, char value, ElementCharacter source)
	{
		items.Insert(index, (ICharSource)(new ElementCharacter(value, CloneStyle(source))));
		return this;
	}

	PatternBuilder PatternBuilder.aawc(int index, string text, ICharSource source)
	{
		return InsertString(index, text, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder InsertString(int index, string text, ElementCharacter source)
	{
		PropertyBag4 style = CloneStyle(source);
		// One style is shared by every character, and index++ keeps them in text order.
		foreach (char c in text)
		{
			items.Insert(index++, (ICharSource)(new ElementCharacter(c, style)));
		}
		return this;
	}

	PatternBuilder PatternBuilder.aawc(int index, string text, int count, IList<ICharSource> sources)
	{
		return InsertStrings(index, text, count, sources);
	}
	
	internal TextSequenceBuilder InsertStrings(int index, string text, int count, IList<ICharSource> sources)
	{
		for (int i = 0; i < count; i++)
		{
			// Each repetition takes its style from sources[i] when one exists, otherwise a fresh
			// default: with count 3 and one source, only the first copy uses that source's style.
			PropertyBag4 style = CloneStyle(sources != null && i < sources.Count ? (ElementCharacter)sources[i] : null);
			foreach (char c in text)
			{
				items.Insert(index++, (ICharSource)(new ElementCharacter(c, style)));
			}
		}
		return this;
	}

	PatternBuilder PatternBuilder.aawc(string oldText, string newText)
	{
		return ReplaceText(oldText, newText);
	}

	internal TextSequenceBuilder ReplaceText(string oldText, string newText)
	{
		// IndexOf finds an empty string at every position, so continuing would loop forever.
		if (string.IsNullOrEmpty(oldText))
		{
			return this;
		}
		int position = 0;
		while (true)
		{
			// The TextContent and its text are rebuilt on every pass, so each replacement is
			// searched against the current state.
			position = ToList().anuh().IndexOf(oldText, position, StringComparison.Ordinal);
			if (position == -1)
			{
				return this;
			}
			// The replacement takes the style of the first matched character.
			ElementCharacter first = GetNode(position);
			RemoveRange(position, oldText.Length);
			InsertString(position, newText, first);
			// Skipping past the inserted text stops newText from being matched again: replacing
			// "a" with "aa" in "a" gives "aa" and ends at position 2.
			position += newText.Length;
		}
	}

	PatternBuilder PatternBuilder.cdmi(int index, char value, ICharSource source)
	{
		return SetChar(index, value, (ElementCharacter)source);
	}
	
	internal TextSequenceBuilder SetChar(int index, char value, ElementCharacter source)
	{
		items[index] = (ICharSource)(new ElementCharacter(value, CloneStyle(source)));
		return this;
	}

	PatternBuilder PatternBuilder.aawc(int index, int count)
	{
		return RemoveRange(index, count);
	}
	
	internal TextSequenceBuilder RemoveRange(int index, int count)
	{
		items.RemoveRange(index, count);
		return this;
	}
	
	// Removes all children from this instance.
	internal void Clear()
	{
		items.Clear();
	}
	
	// Appends character to char array.
	internal TextSequenceBuilder AddCharWithStyle(char value, PropertyBag4 style)
	{
		return AddNode(new ElementCharacter(value, style));
	}
	
	// Appends string to char array.
	internal TextSequenceBuilder AddStringWithStyle(string text, PropertyBag4 style)
	{
		foreach (char c in text)
		{
			AddCharWithStyle(c, style);
		}
		return this;
	}
	
	internal TextContent ToList()
	{
		return new TextContent(items);
	}
	
	private static PropertyBag4 CloneStyle(ElementCharacter source)
	{
		// A null source gives a new empty style, so characters added without a source still get
		// their own property bag.
		if (source == null)
		{
			return new PropertyBag4();
		}
		return source.dbya();
	}
}
