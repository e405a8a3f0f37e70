/*
 * Parses a profile header and tag table from a stream and gives tag contents on demand. Load wraps
 * the stream in a ByteReader, reads the fixed header fields in order, checks two of them, then
 * reads the tag directory. FindTagData later reads tag data through that same reader and caches
 * it, so the stream must stay usable until every needed tag is loaded. The static helpers parse a
 * file, check its Offset field, and copy its bytes to a new file with one value overwritten.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

internal sealed class IccProfile
{
	private ByteReader reader;

	private readonly BitmapHeaderInfo header;

	private readonly List<jJ> tags;

	public IccProfile()
	{
		reader = null;
		header = new BitmapHeaderInfo();
		tags = new List<jJ>();
	}

	public IccProfile(Stream stream)
		: this()
	{
		Load(stream);
	}

	/// <summary>
	/// Returns false for a null stream or when parsing throws DataException; other exceptions still
	/// propagate to the caller.
	/// </summary>
	public static bool IsColorSpace(Stream stream, IccColorSpace colorSpace)
	{
		bool result = false;
		try
		{
			if (stream != null)
			{
				result = new IccProfile(stream).GetHeader().Width == colorSpace;
			}
		}
		catch (DataException)
		{
		}
		return result;
	}

	public static void CopyProfileFile(string inputPath, string outputPath)
	{
		using FileStream input = File.OpenRead(inputPath);
		// A file whose Offset field is below 67108864 is refused before any output directory or
		// file is created.
		if (new IccProfile(input).GetHeader().Offset < 67108864)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405618385));
		}
		// Parsing moved the stream forward, and CopyProfileData parses again from the current
		// position, so the stream must go back to the start first.
		input.Seek(0, SeekOrigin.Begin);
		string? directoryName = Path.GetDirectoryName(outputPath);
		if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
		{
			Directory.CreateDirectory(directoryName);
		}
		using FileStream output = File.Create(outputPath);
		CopyProfileData(input, output);
	}

	public static void CopyProfileData(FileStream input, FileStream output)
	{
		IccProfile profile = new IccProfile();
		profile.Load(input);
		if (profile.header.Offset < 67108864)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405618385));
		}
		// After the second check, the bytes from FJ.v to the end are copied in 32 KiB chunks. Then
		// the 4-byte value 2 is written over the output at FJ.t.
		input.Seek(FJ.v, SeekOrigin.Begin);
		byte[] buffer = new byte[32768];
		int read;
		while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
		{
			output.Write(buffer, 0, read);
		}
		output.Seek(FJ.t, SeekOrigin.Begin);
		new BinaryWriter(output).Write(2u);
	}

	public void Load(Stream stream)
	{
		reader = new ByteReader(stream);
		ReadHeader();
	}

	public void Unload()
	{
		reader = null;
	}

	private void ReadHeader()
	{
		// Fields are read strictly in stream order, so moving any line shifts every field after
		// it.
		header.Size = reader.kmq();
		header.Reserved = reader.kmq();
		header.Offset = reader.kmq();
		header.PixelFormat = (CompressionType)reader.kmq();
		header.Width = (IccColorSpace)reader.kmq();
		header.Height = (IccColorSpace)reader.kmq();
		header.Planes.d = reader.kmp();
		header.Planes.v = reader.kmp();
		header.Planes.c = reader.kmp();
		header.Planes.t = reader.kmp();
		header.Planes.n = reader.kmp();
		header.Planes.B = reader.kmp();
		header.ImageSize = reader.kmq();
		header.XPixelsPerMeter = (PlatformId)reader.kmq();
		header.YPixelsPerMeter = (ProfileFlags)reader.kmq();
		header.ColorsUsed = reader.kmq();
		header.ColorsImportant = reader.kmq();
		header.Palette = (PaletteInfo)reader.kmr();
		header.Bitmasks = (RenderingIntent2)reader.kmq();
		// These three fields are 16.16 fixed-point values: a raw 98304 becomes 1.5.
		header.Dimensions.d = (float)reader.kmq() / 65536f;
		header.Dimensions.v = (float)reader.kmq() / 65536f;
		header.Dimensions.c = (float)reader.kmq() / 65536f;
		header.ProfileSize = reader.kmq();
		header.PaletteBytes = reader.d(16);
		header.ExtraBytes = reader.d(28);
		if (header.ImageSize != 1633907568)
		{
			throw new DataException();
		}
		if (header.Bitmasks != RenderingIntent2.AbsoluteColorimetric && header.Bitmasks != RenderingIntent2.Perceptual && header.Bitmasks != RenderingIntent2.RelativeColorimetric && header.Bitmasks != RenderingIntent2.Saturation)
		{
			throw new DataException(string.Format(ResourceStrings.GetString(-1405618352), header.Bitmasks));
		}
		// Clearing first keeps a second Load from adding entries to the earlier tag list.
		tags.Clear();
		AJ item = default(AJ);
		uint tagCount = reader.kmq();
		// Each entry is counted as 12 bytes on top of a fixed 132. The sum is done in ulong so a
		// huge count cannot wrap: for example, 10 tags need a Size of at least 252.
		if ((ulong)tagCount * 12uL + 132uL > (ulong)header.Size)
		{
			throw new DataException();
		}
		for (uint i = 0u; i < tagCount; i++)
		{
			item.d = (TagSignature)reader.kmq();
			item.v = reader.kmq();
			item.c = reader.kmq();
			tags.Add(new jJ(item));
		}
	}

	/// <summary>
	/// Returns the first tag whose signature matches, or null. Its data is read on first request
	/// and then cached on the entry.
	/// </summary>
	internal CurveData FindTagData(TagSignature signature)
	{
		jJ found = null;
		foreach (jJ item in tags)
		{
			if (item.d().d == signature)
			{
				found = item;
				break;
			}
		}
		if (found == null)
		{
			return null;
		}
		if (found.maa() == null)
		{
			LoadTagData(found);
		}
		return found.maa();
	}

	private void LoadTagData(jJ entry)
	{
		// The first read gets the type value that picks the CurveData subtype. The same call with
		// the entry's v is repeated so that W5iFd starts from that value too.
		reader.d(entry.d().v);
		CurveData data = CurveData.d((ColorSpaceSignature)reader.kmq());
		reader.d(entry.d().v);
		data.W5iFd(reader);
		switch (entry.d().d)
		{
		case TagSignature.AToB0:
		case TagSignature.AToB1:
		case TagSignature.AToB2:
			(data as RecordBase)?.J5iFd(GetHeader().Width, GetHeader().Height);
			break;
		// BToA tags get the two header color-space fields in the opposite order from AToB tags.
		case TagSignature.BToA0:
		case TagSignature.BToA1:
		case TagSignature.BToA2:
			(data as RecordBase)?.J5iFd(GetHeader().Height, GetHeader().Width);
			break;
		}
		entry.d(data);
	}

	internal BitmapHeaderInfo GetHeader()
	{
		return header;
	}

	public bool IsCmyk()
	{
		return header.Width == IccColorSpace.CmykData;
	}

	public bool IsRgb()
	{
		return header.Width == IccColorSpace.RgbData;
	}

	public bool IsGray()
	{
		return header.Width == IccColorSpace.GrayData;
	}

	public int GetChannelCount()
	{
		return ColorMath2.GetChannelCount(header.Width);
	}
}
