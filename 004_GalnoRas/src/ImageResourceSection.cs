using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads and edits the image resource section directly on the active stream. Every query re-parses
/// the section from the stream, so results always reflect the current bytes.
/// </summary>
internal class ImageResourceSection : ByteOrderedReader, IImageResources, IAtomContainer {
	internal static readonly System.Text.Encoding Utf8Encoding = new System.Text.UTF8Encoding();
	
	public bool HasResources()
	{
		return Get().Count > 0;
	}
	
	public GalnoRas.Metadata.Formats.Image.ImageResourceBlock[] Resources()
	{
		return Get().ToArray();
	}
	
	/// <summary>
	/// Nothing is cached, so there is nothing to reload.
	/// </summary>
	public void Reload()
	{
	}
	
	/// <summary>
	/// Gets first resource block that matches specified ID.
	/// </summary>
	internal static GalnoRas.Metadata.Formats.Image.ImageResourceBlock FindBlockInList(System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> blocks, GalnoRas.Metadata.Formats.Image.ImageResourceID ID) {
		return BlockByID(blocks, ID);
	}
	
	/// <summary>
	/// Gets all image resource blocks from source image stream.
	/// </summary>
	/// <param name="sectionStartPos">Section start position.</param>
	/// <param name="sectionRegionSize">Section region size.</param>
	internal System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> ReadBlocks(long sectionStartPos, long sectionRegionSize)
	{
		System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> blocks = new System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock>();
		ActiveStream().Seek(sectionStartPos, System.IO.SeekOrigin.Begin);

		// Blocks parsing.
		int bit = 0;
		int len;
		long sectionEndPos = sectionStartPos + sectionRegionSize;
		// A block is read whenever it starts before the section end, even if its bytes run past
		// it.
		while (ActiveStream().Position < sectionEndPos)
		{
			// Header size, including the name bytes and any pad byte. Example: a 3-byte name gives
			// 11 + 3 = 14 with no pad; an empty name gives 11 + 0 + 1 = 12.
			bit = 11; // 4 bytes signature + 2 bytes block ID + 1 byte for name length + 4 bytes for block length

			string signature = GetConverter().arhc(ActiveStream(), 4);
			uint blockID = GetConverter().arhh(ActiveStream(), 2);
			len = ActiveStream().ReadByte();
			bit += len;
			string name = len > 0 ? GetConverter().arhc(ActiveStream(), len) : null;

			// The length byte and the name together are padded to an even size. Reading and
			// writing must apply the same rule or every later offset shifts.
			if (!RationalApproximation.IsEven(len + 1))
			{
				bit += 1;
				ActiveStream().Position += 1;
			}

			int dataLen = GetConverter().arhe(ActiveStream(), 4);
			long dataPos = ActiveStream().Position;
			// A negative length, or one longer than what remains in the stream, stops parsing.
			// Blocks read before it are still returned.
			if (dataLen < 0 || dataLen > ActiveStream().Length - dataPos)
			{
				break;
			}
			byte[] data = GetConverter().arhb(ActiveStream(), dataLen);

			// Data is padded to an even length. The pad byte is skipped and is not counted in
			// dataLen.
			if (!RationalApproximation.IsEven(dataLen))
			{
				ActiveStream().Position += 1;
			}

			// dataPos is where the data starts, not the header. ClearBlock subtracts bit to find
			// the block start.
			blocks.Add(new GalnoRas.Metadata.Formats.Image.ImageResourceBlock(
				signature,
				(GalnoRas.Metadata.Formats.Image.ImageResourceID)blockID,
				name,
				data,
				dataPos,
				bit));
		}

		return blocks;
	}
	
	/// <summary>
	/// Clears the specified resource block in source image.
	/// </summary>
	/// <param name="block">ResourceBlock</param>
	internal void ClearBlock(GalnoRas.Metadata.Formats.Image.ImageResourceBlock block)
	{
		// The block offset points at the data, so the header size is subtracted to reach the
		// signature.
		long blockStartPos = block.GetOffset() - block.GetHeaderSize();
		GetConverter().arhb(ActiveStream(), blockStartPos, (long)block.GetTotalSize());
	}
	
	/// <summary>
	/// Writes specified resource block to source image at the given position.
	/// </summary>
	/// <param name="block">ResourceBlock</param>
	/// <param name="blockStartPos">Block start position.</param>
	internal void WriteBlock(GalnoRas.Metadata.Formats.Image.ImageResourceBlock block, long blockStartPos)
	{
		GetConverter().arhc(ActiveStream(), blockStartPos, blockStartPos + block.GetTotalSize());

		// Set stream position to block start.
		ActiveStream().Seek(blockStartPos, System.IO.SeekOrigin.Begin);

		// Write block.
		GetConverter().arhb(ActiveStream(), block.Signature);
		GetConverter().arhb(ActiveStream(), (ushort)block.ID);

		// The length is stored in one byte, so the encoded name must stay under 256 bytes.
		byte[] buffer = Utf8Encoding.GetBytes(block.Name ?? string.Empty);
		ActiveStream().WriteByte((byte)(buffer.Length));

		if (buffer.Length > 0)
		{
			GetConverter().arhb(ActiveStream(), buffer);
		}

		// Uses the same even-size rule as ReadBlocks, so the block reads back at the same data
		// offset.
		if (!RationalApproximation.IsEven(buffer.Length + 1))
		{
			ActiveStream().WriteByte((byte)0);
		}

		GetConverter().arhi(ActiveStream(), block.Data.Length);
		GetConverter().arhb(ActiveStream(), block.Data);
		if (block.HasPadding())
		{
			ActiveStream().WriteByte((byte)0);
		}
	}
	
	/// <summary>
	/// Gets resource block matching specified identifier from block list.
	/// </summary>
	/// <param name="ID">Resource identifier.</param>
	/// <returns>ResourceBlock object.</returns>
	internal GalnoRas.Metadata.Formats.Image.ImageResourceBlock FindBlock(GalnoRas.Metadata.Formats.Image.ImageResourceID ID)
	{
		return BlockByID(ID);
	}
	
	/// <summary>
	/// Adds new resource block to image.
	/// </summary>
	/// <param name="block">ResourceBlock</param>
	protected void AppendBlock(GalnoRas.Metadata.Formats.Image.ImageResourceBlock block)
	{
		// Get image resource section.
		long resourceStartPos = GetResSecStartPos();

		ActiveStream().Seek(resourceStartPos, System.IO.SeekOrigin.Begin);

		// The first 4 bytes of the section hold its length. The new block's total size is added
		// before the block is written.
		int sectionSize = GetConverter().arhe(ActiveStream(), 4);

		// Update section size in image.
		sectionSize += block.GetTotalSize();
		GetConverter().arhb(ActiveStream(), resourceStartPos, sectionSize);

		// Write resource block.
		WriteBlock(block, resourceStartPos + 4);
	}
	
	/// <summary>
	/// Removes image resource block by specified resource identifier.
	/// </summary>
	/// <param name="ID">Resource identifier.</param>
	/// <returns>If block found and deleted - <b>true</b></returns>
	internal bool RemoveBlock(GalnoRas.Metadata.Formats.Image.ImageResourceID ID)
	{
		// Remove block.
		GalnoRas.Metadata.Formats.Image.ImageResourceBlock block = FindBlock(ID);
		if (block == null)
		{
			return false;
		}
		ClearBlock(block);

		// Get image resource section.
		long resourceStartPos = GetResSecStartPos();

		ActiveStream().Seek(resourceStartPos, System.IO.SeekOrigin.Begin);

		// The section length shrinks by the cleared block's total size. A missing block leaves the
		// length untouched.
		int sectionSize = GetConverter().arhe(ActiveStream(), 4);

		// Update section size in image.
		sectionSize -= block.GetTotalSize();
		GetConverter().arhb(ActiveStream(), resourceStartPos, sectionSize);

		// Block removed.
		return true;
	}
	
	private static GalnoRas.Metadata.Formats.Image.ImageResourceBlock BlockByID(System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> blocks, GalnoRas.Metadata.Formats.Image.ImageResourceID ID)
	{
		for (int i = 0; i < blocks.Count; i++)
		{
			if (blocks[i].ID == ID)
			{
				return blocks[i];
			}
		}

		// No block was found matching specified ID.
		return null;
	}
	
	/// <summary>
	/// Gets all image resource blocks from source image.
	/// </summary>
	private System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> Get()
	{
		// Get image resource section.
		long resourceStartPos = GetResSecStartPos();

		// Get resources.
		return this.Get(resourceStartPos);
	}
	
	/// <summary>
	/// Reads resource blocks of the section starting at the specified position.
	/// </summary>
	/// <param name="sectionStartPos">Section start position.</param>
	private System.Collections.Generic.List<GalnoRas.Metadata.Formats.Image.ImageResourceBlock> Get(long sectionStartPos)
	{
		ActiveStream().Seek(sectionStartPos, System.IO.SeekOrigin.Begin);

		// The section length field comes first, and blocks begin right after it.
		int sectionRegionSize = GetConverter().arhe(ActiveStream(), 4);
		return this.ReadBlocks(ActiveStream().Position, sectionRegionSize);
	}
	
	/// <summary>
	/// Gets first block matching specified ID.
	/// </summary>
	/// <param name="ID">Resource ID to look for.</param>
	/// <returns><b>ResourceBlock</b> object.</returns>
	private GalnoRas.Metadata.Formats.Image.ImageResourceBlock BlockByID(GalnoRas.Metadata.Formats.Image.ImageResourceID ID)
	{
		return BlockByID(Get(), ID);
	}
	
	/// <summary>
	/// Gets image resource section start position.
	/// </summary>
	private long GetResSecStartPos()
	{
		// The color data length field sits at fixed offset 26. The resource section starts after
		// that field and its content. Example: a length of 0 puts the section at 30.
		ActiveStream().Seek(26, System.IO.SeekOrigin.Begin);

		// skip color data
		int sz = GetConverter().arhe(ActiveStream(), 4);

		return ActiveStream().Position + sz;
	}
}
