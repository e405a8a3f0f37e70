using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Djvu;

/// <summary>
/// Represents the FORM block
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class DjvuFormNode : DjvuChunk
{
	[JsonProperty]
	private DjvuChunk[] children = new DjvuChunk[0];

	[JsonProperty]
	private CompressedDataBlock dirmData;

	[JsonProperty]
	private BookmarkSection navData;

	[JsonProperty]
	private SerializableBinaryReader dataReader;

	/// <summary>
	/// Json constructor
	/// </summary>
	[JsonConstructor]
	private protected DjvuFormNode()
	{
	}

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="dataReader">Data reader</param>
	/// <param name="parentForm">Parent form</param>
	/// <param name="image">Current document</param>
	public DjvuFormNode(SerializableBinaryReader dataReader, DjvuChunk parentForm, DjvuImage image) : base(dataReader, parentForm, image)
	{
	}

	/// <summary>
	/// Return the kind of the form
	/// </summary>
	public override BlockKind2 GetFormKind()
	{
		return BlockKind2.Form;
	}
	/// <summary>
	/// Get children chunks
	/// </summary>
	/// <returns></returns>
	public DjvuChunk[] GetChildren()
	{
		return this.children;
	}
	/// <summary>
	/// Set children chunks
	/// </summary>
	/// <param name="chunks"></param>
	private void Children(DjvuChunk[] chunks)
	{
		if (this.GetChildren() != chunks)
			this.children = chunks;
	}
	/// <summary>
	/// Get the embedded data
	/// </summary>
	public SerializableBinaryReader GetDataReader()
	{
		if (dataReader == null)
			dataReader = PrepareDataReader();

		return dataReader;
	}

	/// <summary>
	/// Get the DIRM form
	/// </summary>
	public CompressedDataBlock GetDirectoryData()
	{
		if (dirmData == null && this.GetChildren() != null)
			dirmData = (CompressedDataBlock) EnumerableSearch.FindFirst(this.GetChildren(), BlockKind2.Dirm, x => x.GetFormKind() == BlockKind2.Dirm);
		return dirmData;
	}

	/// <summary>
	/// Get the NAVM form
	/// </summary>
	public BookmarkSection GetNavigationData()
	{
		if (navData == null && this.GetChildren() != null)
			navData = (BookmarkSection) EnumerableSearch.FindFirst(this.GetChildren(), BlockKind2.Navm, x => x.GetFormKind() == BlockKind2.Navm);
		return navData;
	}
	/// <summary>
	/// String representation of the content
	/// </summary>
	public override string ToString()
	{
		return string.Format("chunk ID=\"{0}\" left={1} length={2} counter={3}", this.GetFormName(), this.GetLength(), this.GetOffset(), this.GetChildren().Length);
	}

	/// <summary>
	/// Rebuild the children without the nested forms
	/// </summary>
	/// <param name="children"></param>
	public void RemoveNestedForms(DjvuChunk[] children)
	{
		var childChunks = new System.Collections.Generic.List<DjvuChunk>();
		for (int i = 0; i < children.Length; i++)
		{
			var child = children[i];
			if (!(child is DjvuFormNode))
				childChunks.Add(child);
		}
		this.children = childChunks.ToArray();
	}

	/// <summary>
	/// Process the data stream
	/// </summary>
	protected override void ParseBody(SerializableBinaryReader _reader)
	{
		if (this.GetLength() > 0L)
			this.ExtractForms(_reader);
	}
	/// <summary>
	/// Extract and construct the children chunks
	/// </summary>
	private void ExtractForms(SerializableBinaryReader reader)
	{
		long position = 0;
		var chunks = new System.Collections.Generic.List<DjvuChunk>();
		while (reader.CurrentPosition() < this.GetOffset() + this.GetLength() + 8)
		{
			if (reader.CurrentPosition() % 2 == 1)
			{
				SerializableBinaryReader dataReader = reader;
				long num = reader.CurrentPosition();
				position = num + 1L;
				dataReader.SeekTo(position);
			}
			BlockKind2 typeHash = DjvuChunk.NewChunk(reader.ReadUtf8String(4));
			reader.SeekTo(reader.CurrentPosition() - 4L);
			var child = DjvuChunk.CreateChunk(reader, this.GetImage(), this, typeHash);
			if (child != null)
				chunks.Add(child);
		}
		this.Children(chunks.ToArray());
	}

	/// <summary>
	/// Prepare a reader over the embedded data
	/// </summary>
	private SerializableBinaryReader PrepareDataReader()
	{
		SerializableBinaryReader reader = this.GetReader();
		return reader.ReadSegmentAt(this.GetOffset() + 4L + 4L, this.GetLength());
	}
}
