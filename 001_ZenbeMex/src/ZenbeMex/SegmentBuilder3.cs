/*
 * Accumulates ContainerEntry items for a PackageContainer. Every constructor ends in one of two
 * main constructors, which store the segment's id, range, name, algorithm, data bytes, flag, chunk
 * collections and random source, then add the segment's own entry. The password forms first turn
 * the characters into data through ChunkFactory.cror(password, option), with option false when not
 * given. Each AddRelation encodes a link from this range to a target range with DocumentEncoder
 * and appends an entry that reuses the stored algorithm, data, flag and random source. Build wraps
 * the list, and CloneEntries copies its blobs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace ZenbeMex;

internal sealed class SegmentBuilder3
{
	private string name;

	private KeyAlgorithm algorithm;

	private BlockKind kind;

	private int id;

	private byte[] data;

	private bool flag;

	private TextRangeInfo range;

	private ShapeCollection2 leadingChunks;

	private ShapeCollection2 trailingChunks;

	private RandomSource3 randomSource;

	/// <summary>
	/// Never empty: the constructor adds the segment's own entry, and it comes first.
	/// </summary>
	private IList<ContainerEntry> entries = new List<ContainerEntry>();

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, char[] password, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
		: this(id, range, name, algorithm, false, password, flag, leading, trailing, random)
	{
	}

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, bool option, char[] password, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
		: this(id, range, name, algorithm, ChunkFactory.cror(password, option), flag, leading, trailing, random)
	{
	}

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, byte[] data, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
	{
		this.id = id;
		this.range = range;
		this.name = name;
		this.algorithm = algorithm;
		this.data = data;
		this.flag = flag;
		leadingChunks = leading;
		trailingChunks = trailing;
		randomSource = random;
		entries.Add(new ContainerEntry(id, range, name, algorithm, data, false, flag, leading, trailing, random));
	}

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, BlockKind kind, char[] password, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
		: this(id, range, name, algorithm, kind, false, password, flag, leading, trailing, random)
	{
	}

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, BlockKind kind, bool option, char[] password, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
		: this(id, range, name, algorithm, kind, ChunkFactory.cror(password, option), flag, leading, trailing, random)
	{
	}

	public SegmentBuilder3(int id, TextRangeInfo range, string name, KeyAlgorithm algorithm, BlockKind kind, byte[] data, bool flag, ShapeCollection2 leading, ShapeCollection2 trailing, RandomSource3 random)
	{
		this.id = id;
		this.range = range;
		this.name = name;
		this.algorithm = algorithm;
		this.data = data;
		this.flag = flag;
		leadingChunks = leading;
		trailingChunks = trailing;
		randomSource = random;
		this.kind = kind;
		entries.Add(new ContainerEntry(id, range, name, algorithm, kind, data, false, flag, leading, trailing, random));
	}

	/// <summary>
	/// The shorter overloads default to the constructor's leading and trailing chunks and to
	/// BlockKind.Standard.
	/// </summary>
	public void AddRelation(TextRangeInfo target)
	{
		AddRelation(target, leadingChunks, trailingChunks);
	}

	public void AddRelation(TextRangeInfo target, BlockKind targetKind)
	{
		AddRelation(target, leadingChunks, trailingChunks, targetKind);
	}

	public void AddRelation(TextRangeInfo target, BlockKind targetKind, BlockKind innerKind)
	{
		AddRelation(target, leadingChunks, trailingChunks, targetKind, innerKind);
	}

	public void AddRelation(TextRangeInfo target, ShapeCollection2 leading, ShapeCollection2 trailing)
	{
		AddRelation(target, leading, trailing, BlockKind.Standard);
	}

	public void AddRelation(TextRangeInfo target, ShapeCollection2 leading, ShapeCollection2 trailing, BlockKind targetKind)
	{
		try
		{
			DocumentEncoder encoder = new DocumentEncoder(range.GetRange().cnnp(), targetKind);
			encoder.Begin(24, range.GetBounds());
			encoder.SetLeadingChunks(leading);
			encoder.SetTrailingChunks(trailing);
			List<ArchiveResult> results = new List<ArchiveResult>();
			// The entry is added only after encoding succeeds, so a failed relation leaves entries
			// unchanged.
			results.Add(encoder.Finish(range.GetRange(), target.GetRange()));
			entries.Add(new ContainerEntry(target.GetBounds(), new Blob(target.GetRange(), null, results), algorithm, data, false, flag, randomSource, false));
		}
		catch (ArchiveWriteException)
		{
			// An ArchiveWriteException passes through untouched. Any other failure is wrapped in
			// an ArchiveWriteException with a lookup message and the original as inner exception,
			// so callers catch a single type.
			throw;
		}
		catch (Exception innerException)
		{
			throw new ArchiveWriteException(StringTable2.Lookup(-2077968217), innerException);
		}
	}

	public void AddRelation(TextRangeInfo target, ShapeCollection2 leading, ShapeCollection2 trailing, BlockKind targetKind, BlockKind innerKind)
	{
		try
		{
			DocumentEncoder encoder = new DocumentEncoder(range.GetRange().cnnp(), targetKind);
			encoder.Begin(24, range.GetBounds());
			// The inner encoder works from the target's range with innerKind. Its Finish result is
			// added to a RelationFormatter over the leading chunks, and the formatter's eyxc()
			// becomes the outer encoder's leading chunks.
			DocumentEncoder innerEncoder = new DocumentEncoder(target.GetRange().cnnp(), innerKind);
			innerEncoder.Begin(25, target.GetBounds());
			RelationFormatter formatter = new RelationFormatter(leading);
			formatter.eyxd(false, innerEncoder.Finish(range.GetRange(), target.GetRange()));
			encoder.SetLeadingChunks(formatter.eyxc());
			encoder.SetTrailingChunks(trailing);
			List<ArchiveResult> results = new List<ArchiveResult>();
			results.Add(encoder.Finish(range.GetRange(), target.GetRange()));
			entries.Add(new ContainerEntry(target.GetBounds(), new Blob(target.GetRange(), null, results), algorithm, data, false, flag, randomSource, false));
		}
		catch (ArchiveWriteException)
		{
			throw;
		}
		catch (Exception innerException)
		{
			throw new ArchiveWriteException(StringTable2.Lookup(-2077968217), innerException);
		}
	}

	public PackageContainer Build()
	{
		return new PackageContainer(entries);
	}

	public EntrySequence CloneEntries()
	{
		List<Blob> blobs = new List<Blob>();
		IEnumerator<ContainerEntry> enumerator = entries.GetEnumerator();
		// entries always holds the constructor's entry, so this first MoveNext always finds one,
		// and its blob is added as is.
		enumerator.MoveNext();
		ContainerEntry current = enumerator.Current;
		blobs.Add(current.aohk());
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			// Later blobs are copied. Each copy gets a new CellValueWriter built from its own
			// cnnp() and cnni() plus the cstl() of the writer it replaces.
			Blob blob = new Blob(current.aohk());
			blob.cnmw = new CellValueWriter(blob.cnnp(), blob.cnni(), blob.cnmw.cstl());
			blobs.Add(blob);
		}
		return new EntrySequence(blobs);
	}
}
