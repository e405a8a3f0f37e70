/*
 * Checks that a TIFF directory's photometric interpretation, bits per sample and compression form
 * one of a small set of allowed combinations, and either reports failure or throws a
 * ResultException carrying a TiffStatus. ImageBlockWriter writes region values into a grid store
 * whose rows are laid out bottom-up, either into an in-memory list or at computed byte offsets.
 * TiffFileWriter serializes an image's metadata entries in order, requiring each entry to start
 * exactly where the stream currently is. ArgumentGuard supplies typed null checks, and
 * PortNoteAttribute carries one boolean flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.IO;

internal sealed class PhotometricValidator : DirectoryValidator, IFlagFilter
{
	/// <summary>
	/// Rejects at construction any directory whose JpegProcess is not the default value, so Filter
	/// only ever runs on directories without one.
	/// </summary>
	public PhotometricValidator(TiffDirectory directory) : base(directory)
	{
		JpegProcess format = directory.GetFormat();
		if (format != default(JpegProcess))
		{
			throw new ResultException(string.Format(ResourceStrings.GetString(-1405857711), format));
		}
	}

	/// <summary>
	/// With silent set, a failed rule makes this return false; otherwise the same rule throws a
	/// ResultException. A break inside a nested switch only leaves that inner switch, and the outer
	/// case's break then ends the check.
	/// </summary>
	public override bool Filter(bool silent)
	{
		PhotometricInterpretation v = this.v;
		TiffCompression t = this.compression;
		ushort[] gnp = this.bitsPerSample;
		bool result = true;
		switch (this.v)
		{
		// Grayscale needs exactly one sample. A 1-bit depth allows None, Packbits or CcittRle. A
		// 4-bit or 8-bit depth allows only None or Packbits, and any other depth fails.
		case PhotometricInterpretation.MinIsWhite:
		case PhotometricInterpretation.MinIsBlack:
			if (gnp.Length != 1)
			{
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(ResourceStrings.GetString(-1405857391), TiffStatus.PhotometricSppMismatch);
			}
			if (gnp[0] == 1)
			{
				switch (t)
				{
				case TiffCompression.None:
				case TiffCompression.Packbits:
					break;
				default:
					if (t != TiffCompression.CcittRle)
					{
						if (silent)
						{
							result = false;
							break;
						}
						throw new ResultException(string.Format(ResourceStrings.GetString(-1405857530), new object[4] { t, TiffCompression.None, TiffCompression.CcittRle, TiffCompression.Packbits }), TiffStatus.PhotometricCompressionMismatch);
					}
					break;
				}
			}
			else if (gnp[0] == 4 || gnp[0] == 8)
			{
				switch (t)
				{
				case TiffCompression.None:
				case TiffCompression.Packbits:
					break;
				default:
					if (silent)
					{
						result = false;
						break;
					}
					throw new ResultException(string.Format(ResourceStrings.GetString(-1405857098), t, TiffCompression.None, TiffCompression.Packbits), TiffStatus.PhotometricCompressionMismatch);
				}
			}
			else if (silent)
			{
				result = false;
			}
			else
			{
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405857187), v, 4, 8), TiffStatus.PhotometricBitsPerSampleMismatch);
			}
			break;
		// Palette images need one sample of 4 or 8 bits and None or Packbits compression.
		case PhotometricInterpretation.Palette:
			if (gnp.Length != 1)
			{
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(ResourceStrings.GetString(-1405856859), TiffStatus.PhotometricSppMismatch);
			}
			if (gnp[0] != 4 && gnp[0] != 8)
			{
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405857021), v, 4, 8), TiffStatus.PhotometricBitsPerSampleMismatch);
			}
			switch (t)
			{
			case TiffCompression.None:
			case TiffCompression.Packbits:
				break;
			default:
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405834107), t, TiffCompression.None, TiffCompression.Packbits), TiffStatus.PhotometricCompressionMismatch);
			}
			break;
		// RGB needs at least three samples, and the first three must each be 8 bits. Any samples
		// beyond the third are not checked. Compression must be None or Packbits.
		case PhotometricInterpretation.Rgb:
			if (gnp.Length < 3)
			{
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(ResourceStrings.GetString(-1405834205), TiffStatus.PhotometricSppMismatch);
			}
			if (gnp[0] != 8 || gnp[1] != 8 || gnp[2] != 8)
			{
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405833850), this.v, 8), TiffStatus.PhotometricBitsPerSampleMismatch);
			}
			switch (t)
			{
			case TiffCompression.None:
			case TiffCompression.Packbits:
				break;
			default:
				if (silent)
				{
					result = false;
					break;
				}
				throw new ResultException(string.Format(ResourceStrings.GetString(-1405833982), t, TiffCompression.None, TiffCompression.Packbits), TiffStatus.PhotometricCompressionMismatch);
			}
			break;
		// Any other photometric interpretation fails regardless of depth or compression.
		default:
			if (silent)
			{
				result = false;
				break;
			}
			throw new ResultException(string.Format(ResourceStrings.GetString(-1405833566), v, t, DirectoryValidator.d(gnp)), TiffStatus.Baseline6OptionsMismatch);
		}
		return result;
	}
}

internal sealed class ImageBlockWriter : GridStorageBase
{
	public ImageBlockWriter(int d, int v) : base(new GridPoint(d, v))
	{
	}

	public override void WriteIntBlock(ImageRegion region, int[] values, Extent extent, Extent extent2)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Values are consumed in row-major order from the region. Each target row is mirrored against
	/// the grid height, so region row 0 lands nearest the bottom of storage. For example, in a grid
	/// 4 wide and 3 high, with the region starting at row 0 and column 1, the first value goes to
	/// index 1 + (3-0-1)*4 = 9.
	/// </summary>
	public override void WriteInt64Block(ImageRegion region, long[] values, Extent extent, Extent extent2)
	{
		int num = 0;
		int num2 = kps().GetY();
		int num3 = kps().GetX();
		int num4 = region.c();
		int num5 = region.t();
		num = 0;
		int num6 = region.B();
		int num7 = region.n();
		// When a list is available, values are stored directly at the element index. Otherwise,
		// each value is written as 8 bytes at byte offset index*8 after a seek.
		IList<long> output = this.d();
		if (output != null)
		{
			for (int i = 0; i < num5; i++)
			{
				for (int j = 0; j < num4; j++)
				{
					int num8 = j + num7;
					int num9 = (num2 - (i + num6) - 1) * num3;
					output[num8 + num9] = values[num++];
				}
			}
			return;
		}
		for (int k = 0; k < num5; k++)
		{
			for (int l = 0; l < num4; l++)
			{
				int num10 = l + num7;
				int num11 = (num2 - (k + num6) - 1) * num3;
				int num12 = (num10 + num11) * 8;
				kpr().KziFd(num12, default(SeekMode));
				// BitConverter uses the platform's byte order for these 8 bytes.
				kpr().KziFd(BitConverter.GetBytes(values[num++]), 0, 8);
			}
		}
	}
}

[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[AutoporterNoteAttribute("Autoporter attribute - not needed in java.")]
internal sealed class PortNoteAttribute : System.Attribute
{
	/// <summary>
	/// This flag is the attribute's only state and is set once in the constructor.
	/// </summary>
	public readonly bool Enabled;

	public PortNoteAttribute(bool enabled)
	{
		this.Enabled = enabled;
	}
}

internal static class StubFactory
{
	public static ImageSource2 CreateStub(DecodeContext context, DirectoryBase directory, ImageRegion region)
	{
		NotSupportedHelper.Throw();
		return null;
	}
}

internal static class ArgumentGuard
{
	/// <summary>
	/// Each overload throws ArgumentNullException naming the parameter when the value is null and
	/// otherwise returns without effect.
	/// </summary>
	public static void ThrowIfNull(object value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(System.Array value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(System.IO.Stream value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(string value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(DecodeOptions value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(DirectoryBase value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}

	public static void ThrowIfNull(BindingSource value, string name)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(name);
		}
	}
}

internal sealed class TiffFileWriter : StreamWriterBase
{
	internal TiffFileWriter(System.IO.Stream stream) : base(stream)
	{
	}

	internal TiffFileWriter(string path) : base(path)
	{
	}

	/// <summary>
	/// Only an ActionContext is accepted; any other image throws ArchiveException. Entries are
	/// written in list order, and each one must have a registered writer for its kind.
	/// </summary>
	protected override void WriteContent(ImageFile image)
	{
		ActionContext obj = image as ActionContext;
		if (obj != null)
		{
			BinaryWriter binaryWriter = new BinaryWriter(this.d());
			int count = ((ImageFile)obj).GetMetadata().Count;
			for (int i = 0; i < count; i++)
			{
				ReadContext secVar = (ReadContext)((ImageFile)obj).GetMetadata()[i];
				EntryWriterBase nU = EntryWriterRegistry.d(secVar.ncm());
				if (nU != null)
				{
					// An entry whose recorded offset differs from the stream position throws, with
					// the entry's index appended to the message. This keeps the layout on disk
					// matching the offsets stored in the metadata.
					if (secVar.GetOffset() != binaryWriter.BaseStream.Position)
					{
						throw new Exception(ResourceStrings.GetString(-1405797400) + i);
					}
					nU.nU4iFd(secVar, binaryWriter);
					// If the entry writer wrote fewer bytes than the entry's declared size, the
					// stream skips ahead over the gap. For example, with offset 100 and size 20, a
					// position of 112 gives a skip of 8 to reach 120. If the writer overran,
					// nothing is skipped, and the next entry's offset check decides whether
					// writing continues.
					long num = secVar.GetOffset() + secVar.GetSize() - binaryWriter.BaseStream.Position;
					if (num > 0)
					{
						binaryWriter.BaseStream.Seek(num, SeekOrigin.Current);
					}
					continue;
				}
				throw new ArchiveException(ResourceStrings.GetString(-1405797603) + secVar.ncm());
			}
			return;
		}
		throw new ArchiveException(ResourceStrings.GetString(-1405797569));
	}
}
