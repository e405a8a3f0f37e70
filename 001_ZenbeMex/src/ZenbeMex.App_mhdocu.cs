/*
 * Several independent helpers, some of which take their element names and labels from
 * StringTable2. SourceParser walks an XML bibliography source one child element at a time and
 * copies text into a Source. For contributors it goes down through nested read loops: the role
 * container, then each role, then a name list or corporate name, then each person. Each loop stops
 * at the end tag of its own element, so control returns to the caller's loop at the right place.
 * The remaining types cover sibling-position matching, ordering and serializing byte keys,
 * remapping colour components between ranges, tagging members with names, and writing a fixed
 * two-integer header.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Numerics;
using System.Runtime.CompilerServices;
using ZenbeMex.Bibliography;
internal static class SourceParser
{
	/// <summary>Reads a bibliography source from its XML representation.</summary>
	internal static void ReadSource(Source source, string xml)
	{
		// One reader is created over the whole XML string, and every nested read method below
		// shares it, so all of them advance the same position.
		XmlReaderWrapper reader = new XmlReaderWrapper(xml, null);
		// Each pass moves to the next child element until the enclosing element closes. A child
		// whose name matches no branch sets nothing. A repeated child overwrites the value set by
		// an earlier one.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076704930)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076778501))
			{
				source.AbbreviatedCaseNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778521))
			{
				source.AlbumTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778887))
			{
				source.BookTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778855))
			{
				source.Broadcaster = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778809))
			{
				source.BroadcastTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778986))
			{
				source.CaseNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782336))
			{
				source.ChapterNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782236))
			{
				source.City = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782160))
			{
				source.Comments = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778774))
			{
				source.ConferenceName = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782284))
			{
				source.CountryOrRegion = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782141))
			{
				source.Court = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782573))
			{
				source.Day = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778865))
			{
				source.DayAccessed = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076779003))
			{
				source.Department = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778819))
			{
				source.Distributor = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782531))
			{
				source.Edition = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782191))
			{
				source.Guid = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778845))
			{
				source.Institution = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782517))
			{
				source.InternetSiteTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782081))
			{
				source.Issue = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778799))
			{
				source.JournalName = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782194))
			{
				source.Lcid = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076910842))
			{
				source.Medium = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782101))
			{
				source.Month = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782248))
			{
				source.MonthAccessed = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782260))
			{
				source.NumberVolumes = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782105))
			{
				source.Pages = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782442))
			{
				source.PatentNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782424))
			{
				source.PeriodicalTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782477))
			{
				source.ProductionCompany = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782396))
			{
				source.PublicationTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778903))
			{
				source.Publisher = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782382))
			{
				source.RecordingNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782175))
			{
				source.RefOrder = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782126))
			{
				source.Reporter = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778956))
			{
				source.ShortTitle = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782307))
			{
				source.StandardNumber = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782224))
			{
				source.StateOrProvince = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782545))
			{
				source.Station = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076728854))
			{
				source.Tag = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782503))
			{
				source.Theater = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778917))
			{
				source.ThesisType = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076958678))
			{
				source.Title = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076934694))
			{
				source.Type = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782583))
			{
				source.Url = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076909925))
			{
				source.Version = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782437))
			{
				source.Volume = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782149))
			{
				source.Year = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782405))
			{
				source.YearAccessed = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076782585))
			{
				source.Doi = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076778934))
			{
				// Unlike the other fields, the source type is not kept as text; its name is mapped
				// through SourceTypeMap.FromName.
				source.SourceType = SourceTypeMap.FromName(reader.ReadText());
			}
			else if (name == StringTable2.Lookup(-2076958682))
			{
				// The contributor container is read by its own loop, which consumes all of its
				// children before this loop resumes.
				ReadContributors(reader, source.Contributors);
			}
		}
	}

	private static void ReadContributors(XmlReaderWrapper reader, ContributorCollection contributors)
	{
		// This loop stops at the same element name that ReadSource dispatched on, so it runs until
		// the container closes. Children whose local name does not parse as a role are skipped.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076958682)))
		{
			ContributorRole role;
			if (RoleParser.TryParse(reader.GetLocalName(), out role))
			{
				Contributor contributor = ReadContributor(reader);
				if (contributor != null)
				{
					// This runs only when a name list or corporate name was found; a role element
					// with neither leaves the collection unchanged.
					contributors.SetContributor(role, contributor);
				}
			}
		}
	}

	/// <summary>
	/// The element name captured at entry bounds the loop, so reading stops at this role's end tag.
	/// If a role holds both a name list and a corporate name, the later one wins; if it holds
	/// neither, null is returned.
	/// </summary>
	private static Contributor ReadContributor(XmlReaderWrapper reader)
	{
		Contributor contributor = null;
		string elementName = reader.GetLocalName();
		while (reader.ReadUntilElement(elementName))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076782355))
			{
				contributor = ReadPersons(reader);
			}
			else if (name == StringTable2.Lookup(-2076781794))
			{
				contributor = ReadCorporate(reader);
			}
		}

		return contributor;
	}

	private static PersonCollection ReadPersons(XmlReaderWrapper reader)
	{
		PersonCollection persons = new PersonCollection();
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076782355)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076781810))
			{
				// Children other than the person element are passed over, so the list holds only
				// entries built by ReadPerson.
				persons.Add(ReadPerson(reader));
			}
		}

		return persons;
	}

	private static Person ReadPerson(XmlReaderWrapper reader)
	{
		string first = null;
		string last = null;
		string middle = null;
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076781810)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076733102))
			{
				last = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076733133))
			{
				first = reader.ReadText();
			}
			else if (name == StringTable2.Lookup(-2076781767))
			{
				middle = reader.ReadText();
			}
		}

		// Any part that did not appear stays null; the constructor takes the parts in the order
		// last, first, middle.
		return new Person(last, first, middle);
	}

	private static Corporate ReadCorporate(XmlReaderWrapper reader)
	{
		// No nested loop is needed because a corporate contributor is a single text value read
		// from the current element.
		return new Corporate(reader.ReadText());
	}
}
internal sealed class NthChildSelector : FilterBase
{
	private readonly ArithmeticProgression progression;

	internal NthChildSelector(ArithmeticProgression progression)
	{
		this.progression = progression;
	}

	internal override bool Matches(INode2 node, MatchContext context)
	{
		// A node without a parent never matches.
		INode2 parent = node.Parent2();
		if (parent == null)
		{
			return false;
		}

		INode2[] siblings = parent.GetChildren();
		for (int i = 0; i < siblings.Length; i++)
		{
			// The index is counted from the end of the sibling array, so i is 0 for the last
			// sibling; with five siblings, the node at array index 1 gets i = 3. Nodes are matched
			// by reference, not by value.
			if (object.ReferenceEquals(siblings[siblings.Length - i - 1], node))
			{
				return progression.Matches(i);
			}
		}

		// This is reached only when the node is absent from its parent's children.
		return false;
	}

	internal override string Describe()
	{
		return StringTable2.Lookup(-2076428551) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
	}

	protected override string DescribeReversed()
	{
		return StringTable2.Lookup(-2076428574) + progression.ToExpression() + StringTable2.Lookup(-2076844136);
	}
}
/// <summary>
/// Sort key whose final byte is stored apart from the array. The base orders keys by primary and
/// secondary order; this class only breaks ties.
/// </summary>
internal sealed class ByteSortKey : OrderedItem
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte[] bytes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte lastByte;

	internal ByteSortKey(int primaryOrder, int secondaryOrder, byte[] bytes, byte lastByte)
		: base(primaryOrder, secondaryOrder)
	{
		this.bytes = bytes;
		this.lastByte = lastByte;
	}

	/// <summary>
	/// A ByteReader2 takes the last element of its own array as its final byte. An empty reader
	/// returns this key's array length, so a non-empty key sorts after it. Any other type throws.
	/// </summary>
	protected internal override int CompareTiebreak(OrderedItem other)
	{
		if (other is ByteSortKey key)
		{
			return CompareBytes(bytes, lastByte, key.bytes, key.lastByte);
		}

		if (other is ByteReader2 reader)
		{
			int length = reader.Bytes.Length;
			if (length == 0)
			{
				return bytes.Length;
			}

			return CompareBytes(bytes, lastByte, reader.Bytes, reader.Bytes[length - 1]);
		}

		throw new InvalidOperationException();
	}

	/// <summary>
	/// The layout is: packed orders, packed array length, every array byte except the final slot,
	/// then lastByte in that slot's place.
	/// </summary>
	public override void ApplyStyle(BinaryWriter2 writer)
	{
		writer.WritePacked(PrimaryOrder, SecondaryOrder);
		writer.WritePacked(bytes.Length);
		writer.Write(bytes, 0, bytes.Length - 1);
		writer.WriteByte(lastByte);
	}

	public override int GetStyleIndex()
	{
		return BinaryWriter2.SizeOf2(SecondaryOrder, bytes.Length);
	}

	/// <summary>
	/// Length decides first, so lengths 3 and 5 give -2. At equal length, bytes up to the
	/// next-to-last are compared as unsigned values, and then the separate last bytes. For example,
	/// [1,2,9] with last 4 against [1,2,0] with last 7 gives -3, because index 2 of each array is
	/// never read.
	/// </summary>
	private static int CompareBytes(byte[] left, byte leftLast, byte[] right, byte rightLast)
	{
		int length = left.Length;
		if (length != right.Length)
		{
			return length - right.Length;
		}

		for (int i = 0; i < length - 1; i++)
		{
			byte leftByte = left[i];
			byte rightByte = right[i];
			if (leftByte != rightByte)
			{
				return leftByte - rightByte;
			}
		}

		return leftLast - rightLast;
	}
}
internal sealed class Rgba32Format : ColorFormat
{
	[SpecialName]
	internal override string FormatName()
	{
		return StringTable2.Lookup(-2076952347);
	}

	[SpecialName]
	internal override string FormatLabel()
	{
		return StringTable2.Lookup(-2076887826);
	}

	[SpecialName]
	internal override string FormatDescription()
	{
		return StringTable2.Lookup(-2076887066);
	}

	internal override float[] ToRgbaFloats(ColorValue2 color)
	{
		// The three colour channels are truncated to bytes and converted to four components. Each
		// component is then divided by 255, so 255 becomes 1.0 and 51 becomes 0.2.
		byte[] components = ColorMath.RgbToCmyk((byte)color.GetRed(), (byte)color.GetGreen(), (byte)color.GetBlue());
		return new float[4]
		{
			components[0] / 255f,
			components[1] / 255f,
			components[2] / 255f,
			components[3] / 255f
		};
	}

	[SpecialName]
	internal override int ChannelCount()
	{
		// This count matches the four floats returned by ToRgbaFloats.
		return 4;
	}
}
/// <summary>
/// AllowMultiple lets one member carry several of these attributes; Inherited = false keeps them
/// off overriding members.
/// </summary>
[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
internal sealed class FlaggedNamesAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isFlagged;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string[] names;

	public FlaggedNamesAttribute(bool isFlagged, string name)
	{
		this.isFlagged = isFlagged;
		// A single name is wrapped in an array, so GetNames returns an array from either
		// constructor. The params constructor keeps the caller's array as given.
		names = new string[1] { name };
	}

	public FlaggedNamesAttribute(bool isFlagged, params string[] names)
	{
		this.isFlagged = isFlagged;
		this.names = names;
	}

	public bool IsFlagged()
	{
		return isFlagged;
	}

	public string[] GetNames()
	{
		// The stored array itself is returned, so changes a caller makes to it are seen by later
		// callers.
		return names;
	}
}
internal abstract class ColorMapBase : IColorMap
{
	public readonly byte ComponentCount;
	private readonly int maxValue;
	private readonly float[] minimums;
	private readonly float[] maximums;
	private readonly float[] baseValues;

	/// <summary>
	/// Callers read X, Y and Z as red, green and blue on a 0 to 1 scale, since ClampToByte
	/// multiplies by 255.
	/// </summary>
	internal abstract Vector4 ToVector4(SpanView<float> values);

	internal ColorMapBase(ColorMapConfig config, int bitsPerComponent, CollectionProvider range = null)
	{
		ComponentCount = (byte)config.ComponentCount;
		// maxValue is the largest raw sample for the bit depth: 8 bits give 255, 16 bits give
		// 65535.
		maxValue = (int)Math.Pow(2.0, bitsPerComponent) - 1;
		minimums = config.Minimums;
		maximums = config.Maximums;
		baseValues = config.BaseValues;
		if (range != null)
		{
			// When a range is supplied, its bounds replace the config's minimums and maximums.
			Pair3<float[], float[]> bounds = ReadRange(range, config.ComponentCount);
			minimums = bounds.First;
			maximums = bounds.Second;
		}

		if (ComponentCount == 4)
		{
			// With four components, the fourth maximum is set to maxValue, whichever source the
			// bounds came from.
			maximums[3] = maxValue;
		}
	}

	internal float[] GetBaseValues()
	{
		return baseValues;
	}

	internal virtual ColorGradient BuildGradient(int steps)
	{
		Vector4 vector = ToVector4((SpanView<float>)minimums);
		Vector4 vector2 = ToVector4((SpanView<float>)maximums);
		// The six values are interleaved per channel: minimum then maximum for red, then green,
		// then blue.
		BitmapSourceBase[] values = new FloatValue[] { new FloatValue(ClampToByte(vector.X)), new FloatValue(ClampToByte(vector2.X)), new FloatValue(ClampToByte(vector.Y)), new FloatValue(ClampToByte(vector2.Y)), new FloatValue(ClampToByte(vector.Z)), new FloatValue(ClampToByte(vector2.Z)) };
		Filter<BitmapSourceBase> items = (Filter<BitmapSourceBase>)values;
		return new ColorGradient(steps, new CollectionProvider(in items));
	}

	internal Color ToColor(SpanView<float> values)
	{
		Vector4 vector = ToVector4(values);
		// Alpha is fixed at 255, and the fourth vector component is ignored.
		return Color.FromArgb(255, (int)ClampToByte(vector.X), (int)ClampToByte(vector.Y), (int)ClampToByte(vector.Z));
	}

	internal ColorValue2 ToRgb(SpanView<float> values)
	{
		Vector4 vector = ToVector4(values);
		return ColorValue2.FromRgb((int)ClampToByte(vector.X), (int)ClampToByte(vector.Y), (int)ClampToByte(vector.Z));
	}

	internal void RemapInPlace(SpanView<float> values)
	{
		for (int i = 0; i < ComponentCount; i++)
		{
			// A raw sample is scaled linearly from 0..maxValue into min..max. With min 0, max 1
			// and maxValue 255, a sample of 51 becomes 0.2.
			values[i] = minimums[i] + values[i] * (maximums[i] - minimums[i]) / (float)maxValue;
		}
	}

	internal Color MapColor(Color color)
	{
		// Alpha passes through unchanged, and each colour channel uses the same linear map as
		// RemapInPlace. The byte cast truncates any fraction.
		return Color.FromArgb(color.A, (byte)(minimums[0] + (float)color.R * (maximums[0] - minimums[0]) / (float)maxValue), (byte)(minimums[1] + (float)color.G * (maximums[1] - minimums[1]) / (float)maxValue), (byte)(minimums[2] + (float)color.B * (maximums[2] - minimums[2]) / (float)maxValue));
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	protected static float ClampToByte(float value)
	{
		// Adding 0.5 makes the callers' integer cast round to nearest: 0.5 gives 128.0, which
		// casts to 128. Results are clamped to 0..255, so -0.1 gives 0.
		float num = value * 255f + 0.5f;
		if (num < 0f)
		{
			return 0f;
		}

		if (num > 255f)
		{
			return 255f;
		}

		return num;
	}

	private static Pair3<float[], float[]> ReadRange(CollectionProvider provider, int count)
	{
		float[] array = new float[count];
		float[] array2 = new float[count];
		for (int i = 0; i < count; i++)
		{
			// Bounds are stored as pairs: entry 2i is the minimum and entry 2i+1 the maximum. A
			// count of 3 reads six entries.
			array[i] = (float)((FrameTiming)(object)provider.GetCollection()[i * 2]).GetValue();
			array2[i] = (float)((FrameTiming)(object)provider.GetCollection()[i * 2 + 1]).GetValue();
		}

		return new Pair3<float[], float[]>(array, array2);
	}
}
internal sealed class HeaderSection : ChunkBase
{
	internal override void WriteHeader(BinaryWriter writer)
	{
		// BinaryWriter writes each int as four bytes, so the header is eight bytes.
		writer.Write(1281);
		writer.Write(0);
	}
}
