/*
 * Base for field-code nodes that keep their content as a list of FieldToken children. The
 * constructors build the list from one text token, adopt a given list, or deep-copy another node's
 * tokens. Parse reads a node from JSON and picks the subclass, and ToString writes the tokens and
 * Tag() back out.
 */
using System.Collections.Generic;

internal abstract class FieldCodeNode : ChatMessage
{
	private List<FieldToken> tokens;

	protected FieldCodeNode(string text)
		: base(text)
	{
		SetChildren(new List<FieldToken>());
		GetChildren().Add(new FieldToken(text));
	}

	protected FieldCodeNode(List<FieldToken> fields)
		: base(string.Empty)
	{
		SetChildren(fields);
	}

	/// <summary>
	/// Each token is copied through FieldToken's copy constructor, so the clone does not share
	/// token objects with the original.
	/// </summary>
	internal FieldCodeNode(FieldCodeNode original)
		: base(string.Empty)
	{
		SetChildren(new List<FieldToken>());
		foreach (FieldToken item in original.GetChildren())
		{
			GetChildren().Add(new FieldToken(item));
		}
	}

	internal void AddText(string text)
	{
		if (GetChildren() == null)
		{
			SetChildren(new List<FieldToken>());
		}
		GetChildren().Add(new FieldToken(text));
	}

	internal static FieldCodeNode Parse(JsonReader reader)
	{
		// text holds the type read from the input; if no type property appears, it keeps this
		// initial value and a GroupNode3 is returned. A null property name returns null, dropping
		// any tokens already collected.
		string text = StringTable.GetString(1247172628);
		List<FieldToken> list = new List<FieldToken>();
		while (true)
		{
			string text2 = reader.ReadString();
			if (text2 != null)
			{
				if (text2 == StringTable.GetString(1247170382))
				{
					for (FieldToken item = FieldToken.Read(reader); !item.IsEnd(); item = FieldToken.Read(reader))
					{
						list.Add(item);
					}
					continue;
				}
				if (text2 == StringTable.GetString(1247172769))
				{
					text = reader.ReadStringProperty();
					continue;
				}
				reader.ResetToValueStart();
				if (text == StringTable.GetString(1247172628))
				{
					return new GroupNode3(list);
				}
				return new LiteralText(list);
			}
			break;
		}
		return null;
	}

	public override string ToString()
	{
		TextBuilder textBuilder = new TextBuilder();
		textBuilder.Append(StringTable.GetString(1247173706));
		textBuilder.Append<FieldToken>(StringTable.GetString(1247170382), GetChildren());
		textBuilder.Append(StringTable.GetString(1247168758));
		textBuilder.Append(StringTable.GetString(1247172769), Tag());
		textBuilder.Append(StringTable.GetString(1247173665));
		return textBuilder.ToString();
	}

	internal List<FieldToken> GetChildren()
	{
		return tokens;
	}

	internal void SetChildren(List<FieldToken> children)
	{
		tokens = children;
	}

	internal abstract FieldCodeNode CloneNode();
}
