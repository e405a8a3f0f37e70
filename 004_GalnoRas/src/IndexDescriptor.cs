/*
 * Stores an index record with an id, an integer position array, a search input tree and search
 * options behind a header tagged as IndexDescriptor. The first constructor builds it from values;
 * the second takes an already-read header and reads the fields from the stream. Serialize writes
 * the header and then the fields in the order the stream constructor reads them.
 */
using System;
using System.IO;
using GalnoRas.Search.Options;

internal sealed class IndexDescriptor : ContentSerializer
{
	private Guid id;
	private int[] positions;
	private SearchInput tree;
	private SearchOptions options;
	public IndexDescriptor(int major, int minor, int offset, int size, Guid id, int[] positions, SearchInput tree, SearchOptions options) : base(new FileHeader(major, minor, offset, size, RecordKind2.IndexDescriptor))
	{
		SetId(id);
		SetPositions(positions);
		SetTree(tree);
		SetOptions(options);
	}
	public IndexDescriptor(FileHeader header, Stream stream) : base(header)
	{
		// The read order here must match Serialize: id, positions, tree, options.
		SetId(BinarySerializer.ReadGuid(stream));
		SetPositions(BinarySerializer.ReadInts(stream));
		SetTree(SearchInput.FromStream(stream));
		SetOptions(new SearchOptions(stream));
	}
	public Guid Id()
	{
		return id;
	}
	private void SetId(Guid value)
	{
		id = value;
	}
	public int[] Positions()
	{
		return positions;
	}
	private void SetPositions(int[] value)
	{
		positions = value;
	}
	public SearchInput Tree()
	{
		return tree;
	}
	private void SetTree(SearchInput value)
	{
		tree = value;
	}
	public SearchOptions Options()
	{
		return options;
	}
	private void SetOptions(SearchOptions value)
	{
		options = value;
	}
	public override void Serialize(Stream stream)
	{
		// The header goes first, ahead of the fields the stream constructor reads after it.
		GetHeader().Save(stream);
		BinarySerializer.Write(Id(), stream);
		BinarySerializer.Write(Positions(), stream);
		Tree().Write(stream);
		Options().WriteTo(stream);
	}
}
