/*
 * Parses a text of keys, values and nested groups into a tree, then answers dotted-path lookups
 * against it. The first call to HasPath or GetValue runs Tokenize, which splits the source on four
 * marker symbols, and then ParseChildren, which builds nodes from the tokens. Both share the
 * tokens list and the tokenIndex cursor, so the nested ParseChildren calls consume one token
 * stream in order. Lookups start at the first top-level node and follow one child per
 * dot-separated part.
 */
using System;
using System.Collections.Generic;

internal sealed class SelectorParser
{
	private sealed class SelectorNode
	{
		private string nodeName;

		private string nodeValue;

		private readonly List<SelectorNode> children = new List<SelectorNode>();

		internal string GetName()
		{
			return nodeName;
		}

		internal void SetName(string m)
		{
			nodeName = m;
		}

		internal string GetValue()
		{
			return nodeValue;
		}

		internal void SetValue(string m)
		{
			nodeValue = m;
		}

		internal List<SelectorNode> GetChildren()
		{
			return children;
		}

		/// <summary>
		/// Returns the first child whose name matches, so a duplicate name is never reached.
		/// </summary>
		public SelectorNode FindChild(string name)
		{
			if (children.Count == 0)
			{
				return null;
			}
			return children.Find(child => child.GetName() == name);
		}
	}

	private readonly string source;

	private readonly List<string> tokens = new List<string>();

	private readonly SelectorNode root = new SelectorNode();

	private int tokenIndex;

	public SelectorParser(string data)
	{
		source = data;
	}

	public bool HasPath(string path)
	{
		if (root.GetChildren().Count == 0)
		{
			Parse();
		}
		if (root.GetChildren().Count == 0)
		{
			return false;
		}
		// Paths are relative to the first top-level node; for the path "a.b", part "a" must be a
		// child of that node.
		SelectorNode node = root.GetChildren()[0];
		string[] parts = path.Split('.');
		foreach (string name in parts)
		{
			node = node.FindChild(name);
			if (node == null)
			{
				return false;
			}
		}
		return true;
	}

	public string GetValue(string path)
	{
		if (root.GetChildren().Count == 0)
		{
			Parse();
		}
		if (root.GetChildren().Count == 0)
		{
			return string.Empty;
		}
		SelectorNode node = root.GetChildren()[0];
		string[] parts = path.Split('.');
		foreach (string name in parts)
		{
			node = node.FindChild(name);
			if (node == null)
			{
				return string.Empty;
			}
		}
		return node.GetValue();
	}

	/// <summary>
	/// An odd count of '"' before the position means it is inside a quote; for data a"b at position
	/// 2 the prefix a" has one quote.
	/// </summary>
	private static bool IsInsideQuotes(string data, int position)
	{
		int quoteCount = 0;
		if (position < 0)
		{
			return false;
		}
		string prefix = data.Substring(0, position);
		for (int i = 0; i < prefix.Length; i++)
		{
			if (prefix[i] == '"')
			{
				quoteCount++;
			}
		}
		return quoteCount % 2 != 0;
	}

	private static SelectorNode AddNode(List<SelectorNode> nodes, string key, string value)
	{
		SelectorNode node = new SelectorNode();
		node.SetName(key);
		node.SetValue(value);
		nodes.Add(node);
		return node;
	}

	/// <summary>
	/// Each position is tested against the symbols in array order, so an earlier symbol wins at the
	/// same position.
	/// </summary>
	private static int FindNextSymbol(string data, string[] symbols, int start, out int symbolIndex)
	{
		for (int i = start; i < data.Length; i++)
		{
			for (int j = 0; j < symbols.Length; j++)
			{
				string symbol = symbols[j];
				int length = symbol.Length;
				string candidate = data.Substring(i, length);
				if (candidate == symbol)
				{
					symbolIndex = j;
					return i;
				}
			}
		}
		symbolIndex = -1;
		return -1;
	}

	private void Parse()
	{
		Tokenize();
		root.GetChildren().AddRange(ParseChildren());
	}

	private List<SelectorNode> ParseChildren()
	{
		bool keyMode = true;
		bool valueMode = false;
		string key = string.Empty;
		string value = string.Empty;
		List<SelectorNode> list = new List<SelectorNode>();
		// The loop counter is the shared field, so the position a nested call reaches carries back
		// to its caller.
		for (; tokenIndex < tokens.Count; tokenIndex++)
		{
			string token = tokens[tokenIndex];
			if (!(token == StringDecoder.DecodeString(312691267)))
			{
				if (token == StringDecoder.DecodeString(312507106))
				{
					// The group node takes the pending key, and its children come from a recursive
					// call started just past the opening token.
					SelectorNode node = AddNode(list, key, value);
					key = string.Empty;
					value = string.Empty;
					tokenIndex++;
					node.GetChildren().AddRange(ParseChildren());
				}
				else if (token == StringDecoder.DecodeString(312678069))
				{
					// Returns with tokenIndex still on the closing token; the caller's loop
					// increment steps past it.
					return list;
				}
				else if (token == StringDecoder.DecodeString(312692183))
				{
					keyMode = true;
					valueMode = false;
				}
				else
				{
					if (keyMode)
					{
						key = token;
					}
					else if (valueMode)
					{
						// Value mode is not reset after a leaf is added, so later plain tokens
						// keep becoming values with an empty key until the key-mode symbol
						// appears; the tokens a, separator, b give the node a with value b.
						value = token;
						AddNode(list, key, value);
						key = string.Empty;
						value = string.Empty;
					}
				}
			}
			else
			{
				keyMode = false;
				valueMode = true;
			}
		}
		return list;
	}

	private void Tokenize()
	{
		string[] symbols = new string[4]
		{
			StringDecoder.DecodeString(312691267),
			StringDecoder.DecodeString(312692183),
			StringDecoder.DecodeString(312507106),
			StringDecoder.DecodeString(312678069)
		};
		int position = 0;
		int tokenStart = 0;
		string data = source;
		while (position < data.Length)
		{
			int symbolPosition = FindNextSymbol(data, symbols, position, out var symbolIndex);
			if (symbolIndex < 0)
			{
				break;
			}
			string symbol = symbols[symbolIndex];
			if (symbolPosition < 0)
			{
				break;
			}
			// A quoted symbol is skipped without moving tokenStart, so its text stays in the
			// pending token.
			if (!IsInsideQuotes(data, symbolPosition))
			{
				if (symbolPosition - position > 0)
				{
					string token = data.Substring(tokenStart, symbolPosition - tokenStart).Trim();
					token = token.Replace(StringDecoder.DecodeString(312678077), string.Empty);
					if (!string.IsNullOrEmpty(token))
					{
						tokens.Add(token);
					}
				}
				tokens.Add(symbol);
				tokenStart = symbolPosition + symbol.Length;
			}
			// Text after the last symbol never becomes a token, because the loop ends when no
			// further symbol is found.
			position = symbolPosition + symbol.Length;
		}
	}
}
