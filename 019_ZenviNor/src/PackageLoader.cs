using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Internal buffer archive class
/// </summary>
internal sealed class PackageLoader : RasterImage2
{
	private string name;

	private int depth;

	private IDictionary<string, FontGlyph> glyphSets;

	private IList<byte[]> chunks;

	private EntityBase lastEntity;

	/// <summary>
	/// Initializes a new instance of the PackageLoader class
	/// </summary>
	public PackageLoader(IDocumentState state) : base(state)
	{
		this.glyphSets = new Dictionary<string, FontGlyph>();
	}

	/// <summary>
	/// Inits new buffers
	/// </summary>
	/// <param name="name">Name of data</param>
	/// <param name="depth">Depth of nested data</param>
	public void Begin(string name, int depth)
	{
		this.name = name;

		this.depth = depth;

		chunks = new List<byte[]>();
	}

	/// <summary>
	/// Pushes the specified buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	internal override void __n1168680cabdbe0ae9b8e5e9c(byte[] buffer)
	{
		// do not check nulls, just send it to storage
		chunks.Add(buffer);
	}

	/// <summary>
	/// Closes this instance.
	/// </summary>
	public void Finish()
	{
		if (this.chunks.Count != 0)
		{
			// prepare reader
			var reader = new BinaryStreamReader(new MemoryStream(this.Join()));
			reader.ReadByte();

			Variant palette = (Variant)reader.ReadByte();
			RecordVariant theme = EnumLookupTables.GicFromKey(reader.ReadBigEndianUInt16());
			cms setType = EnumCodec.FromCode(reader.ReadByte() & 0xff);
			reader.ReadByte();
			int count = reader.ReadBigEndianUInt16();

			GammaKind kind = GammaKind.Wide;
			EntityRecord4 record = null;
			FontGlyph glyph;

			if (setType == cms.Wide)
			{
				EncodedRecordAttribute wideRecord = new EncodedRecordAttribute(kind);
				wideRecord.SetPalette(palette);
				wideRecord.SetTheme(theme);
				IndexedCollection2 wideCollection = new IndexedCollection2(wideRecord, name, count);
				codec = new BinaryRecordCodec();
				source = wideCollection;
				record = wideRecord;
			}
			else if (setType == cms.Narrow)
			{
				kind = GammaKind.Narrow;
				ImageCodecState narrowRecord = new ImageCodecState(kind);
				narrowRecord.SetTheme(theme);
				IndexedCollection narrowCollection = new IndexedCollection(narrowRecord, name, count);
				codec = new ProtocolReader();
				source = narrowCollection;
				record = narrowRecord;
			}
			else
			{
				throw new NotSupportedException(ResourceStrings2.GetString(-922796014));
			}

			var operandName = Encoding.Default.GetString(reader.ReadBytes(2));
			string endMarker = Encoding.Default.GetString(new byte[] { 255, 255 });
			while (endMarker != operandName)
			{
				codec.WriteStringOperand(reader, record, operandName);
				var nameBytes = reader.ReadBytes(2);
				operandName = Encoding.Default.GetString(nameBytes);
			}

			if (source == null)
			{
				glyph = new FontGlyph(host.GetHeader().__ncf41fdf8657d1fb29c890bfa(DefaultFontSettings.FontFamily, DefaultFontSettings.FontSize, DefaultFontSettings.FontStyle));
			}
			else
			{
				glyph = new FontGlyph(source);
			}

			this.glyphSets.Add(name, glyph);
		}

		this.source = null;
		this.depth = -1;
		this.name = null;
	}

	public void Select(string glyphsetId)
	{
		if (this.glyphSets[glyphsetId] != null)
		{
			this.source = this.glyphSets[glyphsetId].RawGlyph();
		}
	}

	/// <summary>
	/// Pushes the buffer.
	/// </summary>
	/// <param name="buffer">The buffer.</param>
	internal override void SaveFrame(byte[] buffer)
	{
		BinaryStreamReader stream = new BinaryStreamReader(new MemoryStream(buffer));
		int tag = stream.ReadByte();
		if (tag == FieldLookupTables.GetSize(GammaKind.Cell))
		{
			if (source is IndexedCollection2)
			{
				LayerCell cell = new LayerCell(GammaKind.Cell);
				cell.SetPosition(transparentIndex);
				if (cell.GetPosition() == 100)
				{
					cell.SetPosition(255);
				}

				codec.WriteBinaryOperand(stream, cell, null);
				pendingFrame = cell;
				return;
			}
		}

		if (tag == FieldLookupTables.GetSize(GammaKind.Narrow) && source is IndexedCollection)
		{
			MetafileRecordState state = new MetafileRecordState(GammaKind.Narrow);
			// correct mode
			if (transparentIndex == ushort.MaxValue && lastEntity != null)
			{
				((MetafileRecordState)lastEntity).SetIsComplete(true);
			}
			else
			{
				pendingFrame = state;
			}

			state.SetPosition(transparentIndex);

			codec.WriteBinaryOperand(stream, state, lastEntity);

			if (transparentIndex != ushort.MaxValue || lastEntity == null)
			{
				lastEntity = state;
				return;
			}
		}
		else
		{
			throw new NotSupportedException(ResourceStrings2.GetString(-922795601) + tag.ToString());
		}
	}

	/// <summary>
	/// Closes subgliphs to ensure all data is valid
	/// </summary>
	public void Flush()
	{
		if (pendingFrame is LayerCell)
		{
			((IndexedCollection2)this.source).AddItem((LayerCell)pendingFrame, transparentIndex);
		}
		else if (pendingFrame != null)
		{
			transparentIndex = ((MetafileRecordState)pendingFrame).GetPosition();
			if (!source.IsLocked())
			{
				source.SetLocked(true);
			}

			((IndexedCollection)source).AddItem((MetafileRecordState)pendingFrame, transparentIndex);
		}

		this.pendingFrame = null;
	}

	/// <summary>
	/// Tries to get actual glyphset. Returns null if none is found.
	/// </summary>
	/// <param name="glyphsetId">The glyphset identifier</param>
	public FontGlyph Find(string glyphsetId)
	{
		if (!glyphSets.ContainsKey(glyphsetId))
		{
			return null;
		}

		return glyphSets[glyphsetId];
	}

	/// <summary>
	/// Adds new glyphset
	/// </summary>
	/// <param name="name">The name</param>
	/// <param name="glyphset">The glyphset</param>
	public void Add(string name, FontGlyph glyphset)
	{
		glyphSets.Add(name, glyphset);
	}

	/// <summary>
	/// Drops a glyphset by name
	/// </summary>
	/// <param name="name">The name of glyphset</param>
	public void Remove(string name)
	{
		glyphSets.Remove(name);
	}

	/// <summary>
	/// Gets items name
	/// </summary>
	/// <returns>The name</returns>
	public string GetName()
	{
		return this.name;
	}

	/// <summary>
	/// Sets the archive's item name
	/// </summary>
	/// <param name="value">Name of the item to set</param>
	internal void SetName(string value)
	{
		name = value;
	}

	/// <summary>
	/// Gets items depth
	/// </summary>
	/// <returns>Nesting level</returns>
	public int GetFlags()
	{
		return this.depth;
	}

	/// <summary>
	/// Sets items depth
	/// </summary>
	/// <param name="value">Nesting level</param>
	internal void SetFlags(int value)
	{
		depth = value;
	}

	/// <summary>
	/// Gets the stored buffers
	/// </summary>
	/// <returns>The buffers</returns>
	public IList<byte[]> GetChunks()
	{
		return this.chunks;
	}

	/// <summary>
	/// Sets the stored buffers
	/// </summary>
	/// <param name="value">The buffers</param>
	internal void SetChunks(IList<byte[]> value)
	{
		chunks = value;
	}

	/// <summary>
	/// Combines all stored buffers
	/// </summary>
	/// <returns></returns>
	protected internal byte[] Join()
	{
		int byteArraySize = 0;
		foreach (byte[] chunk in this.chunks)
		{
			byteArraySize += chunk.Length;
		}

		byte[] bytes = new byte[byteArraySize];

		int lastOffset = 0;
		foreach (byte[] arr in this.chunks)
		{
			Array.Copy(arr, 0, bytes, lastOffset, arr.Length);
			lastOffset += arr.Length;
		}

		return bytes;
	}
}
