/*
 * Writes an image as a stream object. WriteDictionary emits the type, size, color space, bits per
 * component and an optional soft-mask reference. WriteBody then writes either encoder output for
 * Jpeg and CCITT compression or the raw bytes, followed by the palette and soft-mask objects. A
 * writer built with writeAlpha true writes the alpha bytes as 8-bit azjd data and never uses the
 * encoder path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
internal sealed class ImageXObjectWriter : XObjectResource
{
	private PixelSource image;

	private NameTableBuilder palette;

	private bool writeAlpha;

	private fsc softMask;

	private FilterParams compression;

	internal ImageXObjectWriter(ElementContext2 context, PixelSource source, bool writeAlpha)
		: base(context)
	{
		image = source;
		this.writeAlpha = writeAlpha;
		// A Default setting is resolved here: EncodedImage sources get Jpeg and all others Flate;
		// any explicit setting is kept as is.
		compression = context.afgw().bixe();
		if (compression == FilterParams.Default)
		{
			if (source is EncodedImage)
			{
				compression = FilterParams.Jpeg;
			}
			else
			{
				compression = FilterParams.Flate;
			}
		}
	}

	internal override void WriteDictionary(ITableWriter writer)
	{
		writer.boet(StringPool.Lookup(-187854816), StringPool.Lookup(-187832084));
		writer.boet(StringPool.Lookup(-187854789), StringPool.Lookup(-187831756));
		writer.boet(StringPool.Lookup(-187831749), image.GetWidth());
		writer.boet(StringPool.Lookup(-187831794), image.GetHeight());
		WriteColorSpace(writer);
		writer.boet(StringPool.Lookup(-187831780), GetBitsPerComponent());
		// The soft mask is built only for transparent images when bixz is false; its id goes into
		// this dictionary, and the mask object itself is written at the end of WriteBody.
		if (image.HasTransparency() && !base.Source.afgw().bixz())
		{
			softMask = new fsc(base.Source, image.GetAlphaData(), image.GetWidth(), image.GetHeight());
			writer.boet(StringPool.Lookup(-187831564), softMask.GetIdText());
		}
	}

	public override void WriteBody(ITableWriter writer)
	{
		if (UseCompressedData())
		{
			WriteCompressedData();
		}
		else
		{
			// Raw path: the pixel bytes, or the alpha bytes when this writer was built for alpha,
			// are written in full.
			byte[] array = ((!writeAlpha) ? image.GetPixelData() : image.GetAlphaData());
			WriteBytes(array, 0, array.Length);
		}
		image.Reset();
		base.WriteBody(writer);
		// WriteDictionary must run before WriteBody, because palette and softMask are only created
		// there; if it has not run, both are null and are skipped.
		if (palette != null)
		{
			palette.Process(writer);
		}
		if (softMask != null)
		{
			softMask.Process(writer);
		}
	}

	private void WriteColorSpace(ITableWriter writer)
	{
		StorageKind kind = GetColorSpaceKind();
		// For any kind other than azjg the kind's text is written with a prefix. For azjg a
		// palette stream is built and an array is written with the kind, the highest palette index
		// and the palette id; a 16-colour palette gives 15.
		if (kind != StorageKind.azjg())
		{
			writer.boet(StringPool.Lookup(-187831557), StringPool.Lookup(-187744852) + kind.azji());
			return;
		}
		BuildPalette();
		StringBuilder stringBuilder = new StringBuilder(32);
		stringBuilder.Append(StringPool.Lookup(-187831595));
		stringBuilder.Append(kind.azji());
		stringBuilder.Append(StringPool.Lookup(-187831588));
		stringBuilder.Append(image.GetPalette().Length - 1);
		stringBuilder.Append(' ');
		stringBuilder.Append(palette.GetIdText());
		stringBuilder.Append(']');
		writer.boet(StringPool.Lookup(-187831557), stringBuilder.ToString());
	}

	[ToggleAttribute(true)]
	private void WriteCompressedData()
	{
		switch (compression)
		{
		case FilterParams.Jpeg:
			ImageWriter3.bojk(image.CreateImage(), GetContentStream(), base.Source.afgw().bixf());
			return;
		case FilterParams.Ccitt3:
			ImageWriter3.bojk(image.CreateImage(), GetContentStream(), EncoderKind.Ccitt3, false);
			return;
		case FilterParams.Ccitt4:
			ImageWriter3.bojk(image.CreateImage(), GetContentStream(), EncoderKind.Ccitt4, false);
			return;
		}
		// Reached for any compression other than Jpeg, Ccitt3 or Ccitt4; WriteBody only calls this
		// method when UseCompressedData is true, and that requires one of those three.
		throw ErrorFactory.bwjh(ErrorKind.InvalidData, StringPool.Lookup(-187831634));
	}

	private void BuildPalette()
	{
		palette = new NameTableBuilder(base.Source);
		// Each palette colour adds three bytes in R, G, B order, so 16 colours give 48 bytes.
		for (int i = 0; i < image.GetPalette().Length; i++)
		{
			palette.WriteByte(image.GetPalette()[i].R);
			palette.WriteByte(image.GetPalette()[i].G);
			palette.WriteByte(image.GetPalette()[i].B);
		}
	}

	internal static void WriteInlineImage(NameTableBuilder builder, PixelSource source)
	{
		builder.WriteOperator(StringPool.Lookup(-187831671));
		builder.WriteText(StringPool.Lookup(-187831664) + source.GetWidth());
		builder.WriteText(StringPool.Lookup(-187831654) + source.GetHeight());
		builder.WriteText(StringPool.Lookup(-187830932) + source.CreateDescriptor().azjj());
		builder.WriteOperator(StringPool.Lookup(-187830927) + source.BitDepth);
		builder.WriteText(StringPool.Lookup(-187830971));
		// The pixel bytes are written inline between the pooled operators, with no filter applied.
		builder.WriteBytes(source.GetPixelData(), 0, source.GetPixelData().Length);
		builder.WriteText(StringPool.Lookup(-187751704));
		builder.WriteOperator(StringPool.Lookup(-187830961));
	}

	private StorageKind GetColorSpaceKind()
	{
		// Alpha data and CCITT fax output use the azjd kind, other encoder output uses azje, and
		// raw data uses the image's own descriptor.
		if (writeAlpha || base.Source.afgw().bixb(compression) == FilterKind.CCITTFaxDecode)
		{
			return StorageKind.azjd();
		}
		if (UseCompressedData())
		{
			return StorageKind.azje();
		}
		return image.CreateDescriptor();
	}

	private int GetBitsPerComponent()
	{
		// Alpha data is always 8 bits per component and CCITT fax data 1 bit; otherwise the
		// image's own depth is used.
		if (writeAlpha)
		{
			return 8;
		}
		if (base.Source.afgw().bixb(compression).Equals(FilterKind.CCITTFaxDecode))
		{
			return 1;
		}
		return image.BitDepth;
	}

	private bool UseCompressedData()
	{
		if (!writeAlpha && IsDirectCompression())
		{
			// Compression also needs CreateImage to return an image; when it returns null, the raw
			// byte path is used.
			return image.CreateImage() != null;
		}
		return false;
	}

	private bool IsDirectCompression()
	{
		return compression switch
		{
			FilterParams.Ccitt3 => true, 
			FilterParams.Ccitt4 => true, 
			FilterParams.Jpeg => true, 
			_ => false, 
		};
	}

	protected override StreamFilter CreateFilterOptions()
	{
		return StreamFilter.CreateDecoder(GetColorSpace(), compression);
	}

	[SpecialName]
	protected override FilterKind GetColorSpace()
	{
		return Source.afgw().bixb(compression);
	}
}
