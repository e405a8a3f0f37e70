/*
 * Reads text-format FBX content. ReadContents first requires TryReadVersion to find a ';' comment
 * line matching a resource pattern, then parses top-level nodes into a dictionary keyed by cpeg.
 * ReadNode reads a "Name:" header, adds a ValueCursor built from cdve() - 1 for each
 * comma-separated value rather than its text, and on '{' recurses to collect children until
 * ReadNodeName meets '}'. The shared StringBuilder is cleared before each use, so these calls must
 * not run concurrently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.Fbx;

internal struct ObjectHandle3
{
	public Vector33 Value;

	public ObjectHandle3(Vector33 value)
	{
		Value = value;
	}
}

internal sealed class FbxTextReader : IFbxReader
{
	private readonly CharStream stream;
	private readonly StringBuilder buffer = new StringBuilder(512);

	public FbxTextReader(Stream stream)
	{
		this.stream = new CharStream(stream);
	}

	private bool ReadChar(out char value)
	{
		if (this.stream.cdvh(out value))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Skips newlines, inline spaces and ';' comments up to end of line, gathers the other
	/// characters up to ':' as the name, and returns false on '}' or end of input.
	/// </summary>
	private bool ReadNodeName(out string name)
	{
		name = null;
		bool inComment = false;
		buffer.Length = 0;
		char current;
		while (ReadChar(out current))
		{
			if (FbxNodeExtensions.IsNewLine(current))
			{
				inComment = false;
				continue;
			}
			if (!inComment && !FbxNodeExtensions.IsInlineSpace(current))
			{
				if (current == ';')
				{
					inComment = true;
				}
				else if (current == '}')
				{
					return false;
				}
				else if (current == ':')
				{
					name = buffer.ToString();
					return true;
				}
				else
				{
					buffer.Append(current);
				}
			}
		}
		return false;
	}

	private bool ReadNode(FbxVersion version, out TreeNode7 node)
	{
		node = null;
		char current;
		bool afterComma, inValue, inQuotes;
		FbxNodeList entries;
		string name;
		if (!ReadNodeName(out name))
		{
			return false;
		}
		entries = new FbxNodeList(version, stream);
		node = new TreeNode7(name, entries);
		afterComma = false;
		inQuotes = false;
		inValue = false;
		while (ReadChar(out current))
		{
			// Inside quotes only the closing quote matters, so commas within a string do not split
			// values.
			if (inQuotes)
			{
				if (current == '"')
				{
					inQuotes = false;
					inValue = false;
				}
			}
			else if (current == ',')
			{
				afterComma = true;
				inValue = false;
			}
			else if (FbxNodeExtensions.IsInlineSpace(current) || FbxNodeExtensions.IsNewLine(current) & afterComma)
			{
				inValue = false;
				// After a trailing comma the next character is peeked; an inline space there ends
				// the node, otherwise values continue on the next line.
				if (FbxNodeExtensions.IsNewLine(current) & afterComma)
				{
					char next;
					ReadChar(out next);
					stream.cdvf(stream.cdve() - 1);
					if (FbxNodeExtensions.IsInlineSpace(next))
					{
						return true;
					}
				}
			}
			else if (FbxNodeExtensions.IsNewLine(current) && !afterComma)
			{
				// A newline with no pending comma skips whitespace; a leading ',' continues the
				// value list, anything else ends the node.
				do
				{
				}
				while (ReadChar(out current) && char.IsWhiteSpace(current));
				if (current == ',')
				{
					afterComma = true;
					inValue = false;
				}
				else
				{
					stream.cdvf(stream.cdve() - 1);
					return true;
				}
			}
			else if (current == '{') // Object node-list begin
			{
				TreeNode7 child;
				// Children are read until ReadNode fails, which happens on the closing '}' or at
				// end of input.
				while (ReadNode(version, out child))
				{
					node.children.Add(child);
				}
				return true;
			}
			else if (!inValue)
			{
				// Only the first character of each value is recorded; an opening quote also
				// switches to quoted mode.
				inQuotes = current == '"'; // Quoted string
				inValue = true;
				afterComma = false;
				entries.AddEntry(new ValueCursor(stream.cdve() - 1));
			}
		}
		return false;
	}

	public bool TryReadVersion(out FbxVersion version)
	{
		version = FbxVersion.Unknown;
		char current;
		while (ReadChar(out current))
		{
			if (current != ';')
			{
				continue;
			}
			while (ReadChar(out current) && !FbxNodeExtensions.IsNewLine(current))
			{
				buffer.Append(current);
			}
			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(buffer.ToString(), ResourceStrings2.GetString(-923362813));
			buffer.Length = 0;
			if (match.Success)
			{
				// Groups 1 to 3 are weighted 1000, 100 and 10, so captures 7, 4 and 0 give 7400.
				version = (FbxVersion)(int.Parse(match.Groups[1].Value) * 1000 + int.Parse(match.Groups[2].Value) * 100 + int.Parse(match.Groups[3].Value) * 10);
				return true;
			}
		}
		return false;
	}

	public void ReadContents(out Dictionary<string, TreeNode7> nodes, out FbxVersion version)
	{
		if (!TryReadVersion(out version))
		{
			throw new FbxImageException(ResourceStrings2.GetString(-923362325));
		}
		nodes = new Dictionary<string, TreeNode7>();
		TreeNode7 node;
		while (ReadNode(version, out node))
		{
			// Dictionary.Add throws ArgumentException when two top-level nodes share a key.
			nodes.Add(node.cpeg, node);
		}
	}
}
