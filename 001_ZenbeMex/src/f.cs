/*
 * Style lookup and a reader for length-prefixed records. StyleSet2 returns the base style for
 * element id 0 and lazily stored per-id styles for other ids, and it can flatten a style sheet's
 * default rules into one property bag. StreamRecordReader parses records of the form '(' string
 * bytes number ')', where each field is written as a decimal length, a colon and then that many
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class StyleSet2
{
	private readonly PropertyBag2 baseStyle;
	
	private readonly IList<ClassSelectorFactory> entries;
	
	/// <summary>
	/// Created on the first SetStyle call; until then every id except 0 resolves to the empty bag.
	/// </summary>
	private NodeList2<PropertyBag2> styles;
	
	private readonly StyleSheet2 styleSheet;
	
	internal StyleSet2(PropertyBag2 baseStyle, StyleSheet2 styleSheet)
	{
		this.baseStyle = baseStyle;
		entries = styleSheet.GetSelectors(ElementId.Default);
		this.styleSheet = styleSheet;
	}
	
	internal static readonly StyleSet2 Empty = new StyleSet2(PropertyBag2.Empty, new StyleSheet2());
	
	internal PropertyBag2 GetBaseStyle()
	{
		return baseStyle;
	}
	
	internal IList<ClassSelectorFactory> GetEntries()
	{
		return entries;
	}
	
	/// <summary>
	/// Each rule's declarations are added once per selector, with that selector's specificity. The
	/// accumulator then writes the merged result into the builder.
	/// </summary>
	internal PropertyBag2 BuildCombined()
	{
		AttributeBuilder builder = new AttributeBuilder();
		StyleAccumulator accumulator = new StyleAccumulator();
		foreach (CssRuleEntry rule in styleSheet.GetRules(ElementId.Default))
		{
			foreach (ClassSelectorFactory selector in rule.GetSelectors())
			{
				accumulator.Add(rule.GetDeclarations(), MergeMode.Default, selector.GetSpecificity());
			}
		}
		accumulator.ApplyTo(builder);
		return builder.Build();
	}
	
	internal PropertyBag2 GetStyle(ElementId id)
	{
		PropertyBag2 result;
		if ((int)id == 0)
		{
			result = baseStyle;
		}
		else if (styles != null)
		{
			result = styles[(int)id];
			if (result == null)
			{
				result = PropertyBag2.Empty;
			}
		}
		else
		{
			result = PropertyBag2.Empty;
		}
		return result;
	}
	
	/// <summary>
	/// Only the first style set for an id is kept; later calls for the same id are ignored.
	/// </summary>
	internal void SetStyle(ElementId id, PropertyBag2 style)
	{
		if (styles == null)
		{
			styles = new NodeList2<PropertyBag2>();
		}
		if (styles[(int)id] == null)
		{
			styles[(int)id] = style;
		}
	}
}

internal sealed class StreamRecordReader
{
	private StreamRecordReader()
	{
	}
	
	/// <summary>
	/// b is the first byte, already read by the caller. Digits up to a colon give the length; for
	/// example, "12:" gives 12. The overflow check rejects values past int.MaxValue, and on a
	/// seekable stream a length longer than the remaining bytes fails before any allocation.
	/// </summary>
	private static int ReadLength(Stream stream, int b)
	{
		if (b < 48 || b > 57)
		{
			throw new IOException("Invalid length prefix");
		}
		int num = b - 48;
		while ((b = stream.ReadByte()) >= 0 && b != 58)
		{
			if (b < 48 || b > 57)
			{
				throw new IOException("Invalid length prefix");
			}
			int digit = b - 48;
			if (num > (int.MaxValue - digit) / 10)
			{
				throw new IOException("Invalid length prefix");
			}
			num = num * 10 + digit;
		}
		if (stream.CanSeek && num > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
		return num;
	}
	
	internal static string ReadString(Stream stream, int b)
	{
		char[] array = new char[ReadLength(stream, b)];
		for (int i = 0; i != array.Length; i++)
		{
			int c = stream.ReadByte();
			if (c < 0)
			{
				throw new EndOfStreamException();
			}
			// Each byte becomes the char with the same code, 0 to 255.
			array[i] = Convert.ToChar(c);
		}
		return new string(array);
	}
	
	internal static byte[] ReadBytes(Stream stream, int b)
	{
		int num = ReadLength(stream, b);
		byte[] array = new byte[num];
		if (num != StreamUtilities.ReadFull(stream, array))
		{
			throw new EndOfStreamException();
		}
		return array;
	}
	
	/// <summary>
	/// Example: "(4:name3:abc2:10)" reads and discards "name", keeps the bytes "abc" and parses the
	/// length 10.
	/// </summary>
	internal static EmbeddedImageData ReadRecord(Stream stream)
	{
		ExpectOpenParen(stream);
		ReadString(stream, stream.ReadByte());
		byte[] array = ReadBytes(stream, stream.ReadByte());
		long len = long.Parse(ReadString(stream, stream.ReadByte()));
		ExpectCloseParen(stream);
		return new StreamRecordReader.RecordChunk(ChunkKind.SignatureBlock, array, len);
	}
	
	internal static void ExpectOpenParen(Stream stream)
	{
		int num = stream.ReadByte();
		if (num != 40)
		{
			throw new IOException(StringTable.Get(1246069395) + ((char)num).ToString());
		}
	}
	
	internal static void ExpectCloseParen(Stream stream)
	{
		int num = stream.ReadByte();
		if (num != 41)
		{
			throw new IOException(StringTable.Get(1246069395) + ((char)num).ToString());
		}
	}
	
	private sealed class RecordChunk : EmbeddedImageData
	{
		private readonly long length;
		
		/// <summary>
		/// The base receives the length cast to int, while the full long value is kept here.
		/// </summary>
		internal RecordChunk(ChunkKind kind, byte[] data, long length) : base(kind, data, (int)length)
		{
			this.length = length;
		}
	}
}
