/*
 * Chooses a compression mode from optional settings, then either wraps an output stream in a
 * CompressionStream for that mode or writes the mode's parameters as entries to an
 * OffsetTableWriter. Both GetOutputStream and Apply call ResolveMode first, so the setters must
 * run before either of them. Each setter ignores its default value, and only settings that were
 * actually changed are written into the EXTHEADER block.
 */
using System.IO;

internal sealed class CompressionFilter : ImageDataSourceBase
{
	/// <summary>
	/// Each *Set flag records that a setter changed the value; ResolveMode and Apply read the
	/// flags.
	/// </summary>
	private bool windowBitsSet = false;
	private bool memLevelSet = false;
	private bool blockSizeSet = false;
	private bool useHeader = false;
	private bool useHeaderSet = false;

	private CompressionMode6 mode = CompressionMode6.Default;
	private int windowBits = 1;
	private int memLevel = 1;
	private int blockSize = 8;

	public CompressionFilter()
	{
	}
	
	internal override Stream GetOutputStream(Stream output)
	{
        // If no setter changed anything, mode stays Default and is passed on as it is.
        this.ResolveMode();			
		// MSZIP uses the stream's plain constructor, so windowBits, memLevel and blockSize have no
		// effect in that mode.
		CompressionStream ds = (this.mode == CompressionMode6.MSZIP)
            ? new CompressionStream( output) 
            : new CompressionStream( output, this.mode, this.windowBits, this.memLevel, this.blockSize);
		// The token is passed on so that a cancelled operation also stops the compression stream.
		ds.SetCancellationToken( this.GetCancellationToken());
		return ds;
	}
	
	internal override void Apply(OffsetTableWriter stream)
	{
		this.ResolveMode();
		stream.WriteEntry( "CMP", "CMP");				
		// In MSZIP mode only the CMP entry is written and the extended header is left out.
		if(this.mode != CompressionMode6.MSZIP)
		{
			stream.WriteRaw( "EXTHEADER");
			stream.WriteOpenMarker();
			stream.WriteEntry( "COMPTYPE", (int)this.mode);	
			if(this.windowBitsSet) stream.WriteEntry( "COMPLEVEL", this.windowBits);
			if(this.memLevelSet) stream.WriteEntry( "MEMLEVEL",  this.memLevel);
			if(this.blockSizeSet) stream.WriteEntry( "WINBITS",   this.blockSize);
			stream.WriteCloseMarker();
		}
	}
	
	private void ResolveMode()
	{
		// The mode is recomputed only when at least one setter changed a value. Example:
		// SetWindowBits(9) with SetUseHeader(false) gives ZLIB_LAST, and SetWindowBits(2) gives
		// MSZIP.
		if(this.useHeaderSet || this.windowBitsSet || this.blockSizeSet || this.memLevelSet)
		{
			if(this.useHeader)
			{
				if(this.windowBits >= 3)
				{
					this.mode = CompressionMode6.ZLIB;
				}
				else
				{
					this.mode = CompressionMode6.MSZIP;
				}
			}
			else
			{
				if(this.windowBits >= 3)
				{
					this.mode = CompressionMode6.ZLIB_LAST;
				}
				else
				{
					this.mode = CompressionMode6.MSZIP;
				}
			}
		}
	}

	internal int GetWindowBits()
	{
		return this.windowBits;
	}

	internal void SetWindowBits(int value)
	{
		// Passing the default value 1 leaves windowBitsSet false, so the value is not written to
		// the header.
		if(value != 1)
		{
			this.windowBits = value;
			this.windowBitsSet = true;
		}
	}
	
	internal int GetMemLevel()
	{
		return this.memLevel;
	}

	internal void SetMemLevel(int value)
	{
		if(value != 1)
		{
			this.memLevel = value;
			this.memLevelSet = true;
		}
	}
	
	internal int GetBlockSize()
	{
		return this.blockSize;
	}

	internal void SetBlockSize(int value)
	{
		if(value != 8)
		{
			this.blockSize = value;
			this.blockSizeSet = true;
		}
	}
	
	public void SetUseHeader(bool value)
	{
		this.useHeader = value;
		this.useHeaderSet = true;
	}
}
