/*
 * Replays a fixed set of TIFF tags on a frame writer. WriteTags takes the tag list from the
 * provider and, when restoring is on, skips the tags the options already report as present. It
 * then calls the writer's stage method for each remaining tag, and each tag maps to one
 * parameterless OnStage method numbered in case order, from 00 for SubFileType to 90 for
 * ExifIfdPointer. Tags outside the switch are passed over with no call, and calls follow the
 * provider's list order.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;
using System;
using System.Collections.Generic;

/// <summary>
/// Restore unsaved tags
/// </summary>
internal sealed class TiffTagWriter
{
	/// <summary>
	/// Supplies the tag list; a DefaultConverter stands in when the constructor receives null.
	/// </summary>
	private readonly ITagListProvider _libraryTagsFromOptions;
	/// <summary>
	/// Receives one stage call for each tag that is not skipped.
	/// </summary>
	private readonly TiffFrameWriter2 _purePureTiffTagInfo;
	/// <summary>
	/// When true, tags already present in the options are not replayed; every constructor
	/// overwrites this initial value.
	/// </summary>
	private readonly bool _restoreTagsFromOptions = true;

	/// <summary>
	/// Restoring defaults to on, and the default tag provider is used.
	/// </summary>
	public TiffTagWriter(TiffFrameWriter2 libraryTags) : this(libraryTags, true)
	{
	}

	/// <summary>
	/// Delegates with a null provider, which the main constructor replaces with a DefaultConverter.
	/// </summary>
	public TiffTagWriter(TiffFrameWriter2 libraryTags, bool restoreTagsFromOptions)
		: this(libraryTags, null, restoreTagsFromOptions)
	{ }

	/// <summary>
	/// Main constructor: stores the flag and the writer and fills in the provider; nothing is read
	/// or written until WriteTags runs.
	/// </summary>
	public TiffTagWriter(TiffFrameWriter2 libraryTags, ITagListProvider libraryTagsFromOptions, bool restoreTagsFromOptions)
	{
		// Only the writer is checked for null; a null provider is replaced rather than rejected.
		if (libraryTags == null)
		{
			throw new ArgumentNullException($"{nameof(libraryTags)} is null.");
		}

		this._restoreTagsFromOptions = restoreTagsFromOptions;
		this._purePureTiffTagInfo = libraryTags;
		this._libraryTagsFromOptions = libraryTagsFromOptions ?? new DefaultConverter();
	}

	/// <summary>
	/// Throws on null options even when restoring is off and the options would never be consulted.
	/// </summary>
	public void WriteTags(TiffOptions options)
	{
		if (options == null)
		{
			throw new ArgumentNullException($"{nameof(options)} is null.");
		}

		// GetTags is called on every WriteTags call; nothing is cached here.
		IList<TiffTags> allTags = _libraryTagsFromOptions.GetTags();
		// A tag listed twice triggers its stage twice, since nothing here tracks which tags were
		// already handled.
		foreach (TiffTags restoreTag in allTags)
		{
			// The && short-circuits, so with restoring off IsTagPresent is never called and every
			// listed tag is replayed.
			if (_restoreTagsFromOptions && options.IsTagPresent(restoreTag))
			{
				continue;
			}

			TiffTags tag = restoreTag;
			// Each case only picks which stage runs; no tag value is passed to the writer.
			switch (tag)
			{
				// Stage numbers rise by one with each case in order, starting at 00 for
				// SubFileType.
				case TiffTags.SubFileType:
					_purePureTiffTagInfo.OnStage00();
					break;
				case TiffTags.OsubfileType:
					_purePureTiffTagInfo.OnStage01();
					break;
				case TiffTags.ImageWidth:
					_purePureTiffTagInfo.OnStage02();
					break;
				case TiffTags.ImageLength:
					_purePureTiffTagInfo.OnStage03();
					break;
				case TiffTags.BitsPerSample:
					_purePureTiffTagInfo.OnStage04();
					break;
				case TiffTags.Compression:
					_purePureTiffTagInfo.OnStage05();
					break;
				case TiffTags.Photometric:
					_purePureTiffTagInfo.OnStage06();
					break;
				case TiffTags.Thresholding:
					_purePureTiffTagInfo.OnStage07();
					break;
				case TiffTags.CellWidth:
					_purePureTiffTagInfo.OnStage08();
					break;
				case TiffTags.CellLength:
					_purePureTiffTagInfo.OnStage09();
					break;
				case TiffTags.FillOrder:
					_purePureTiffTagInfo.OnStage10();
					break;
				case TiffTags.DocumentName:
					_purePureTiffTagInfo.OnStage11();
					break;
				case TiffTags.ImageDescription:
					_purePureTiffTagInfo.OnStage12();
					break;
				case TiffTags.Make:
					_purePureTiffTagInfo.OnStage13();
					break;
				case TiffTags.Model:
					_purePureTiffTagInfo.OnStage14();
					break;
				// StripOffsets (15) and StripByteCounts (19) get separate stages, with
				// Orientation, SamplesPerPixel and RowsPerStrip between them.
				case TiffTags.StripOffsets:
					_purePureTiffTagInfo.OnStage15();
					break;
				case TiffTags.Orientation:
					_purePureTiffTagInfo.OnStage16();
					break;
				case TiffTags.SamplesPerPixel:
					_purePureTiffTagInfo.OnStage17();
					break;
				case TiffTags.RowsPerStrip:
					_purePureTiffTagInfo.OnStage18();
					break;
				case TiffTags.StripByteCounts:
					_purePureTiffTagInfo.OnStage19();
					break;
				case TiffTags.MinSampleValue:
					_purePureTiffTagInfo.OnStage20();
					break;
				case TiffTags.MaxSampleValue:
					_purePureTiffTagInfo.OnStage21();
					break;
				// The resolution tags map to 22 and 23, and their unit, further down, maps to 34.
				case TiffTags.Xresolution:
					_purePureTiffTagInfo.OnStage22();
					break;
				case TiffTags.Yresolution:
					_purePureTiffTagInfo.OnStage23();
					break;
				case TiffTags.PlanarConfig:
					_purePureTiffTagInfo.OnStage24();
					break;
				case TiffTags.PageName:
					_purePureTiffTagInfo.OnStage25();
					break;
				case TiffTags.Xposition:
					_purePureTiffTagInfo.OnStage26();
					break;
				case TiffTags.Yposition:
					_purePureTiffTagInfo.OnStage27();
					break;
				case TiffTags.FreeOffsets:
					_purePureTiffTagInfo.OnStage28();
					break;
				case TiffTags.FreeByteCounts:
					_purePureTiffTagInfo.OnStage29();
					break;
				case TiffTags.GrayResponseUnit:
					_purePureTiffTagInfo.OnStage30();
					break;
				case TiffTags.GrayResponseCurve:
					_purePureTiffTagInfo.OnStage31();
					break;
				case TiffTags.T4Options:
					_purePureTiffTagInfo.OnStage32();
					break;
				case TiffTags.T6Options:
					_purePureTiffTagInfo.OnStage33();
					break;
				case TiffTags.ResolutionUnit:
					_purePureTiffTagInfo.OnStage34();
					break;
				// PageNumber maps to 35, while PageName, earlier in the switch, maps to 25.
				case TiffTags.PageNumber:
					_purePureTiffTagInfo.OnStage35();
					break;
				case TiffTags.ColorResponseUnit:
					_purePureTiffTagInfo.OnStage36();
					break;
				case TiffTags.TransferFunction:
					_purePureTiffTagInfo.OnStage37();
					break;
				case TiffTags.Software:
					_purePureTiffTagInfo.OnStage38();
					break;
				case TiffTags.DateTime:
					_purePureTiffTagInfo.OnStage39();
					break;
				case TiffTags.Artist:
					_purePureTiffTagInfo.OnStage40();
					break;
				case TiffTags.HostComputer:
					_purePureTiffTagInfo.OnStage41();
					break;
				case TiffTags.Predictor:
					_purePureTiffTagInfo.OnStage42();
					break;
				case TiffTags.WhitePoint:
					_purePureTiffTagInfo.OnStage43();
					break;
				case TiffTags.PrimaryChromaticities:
					_purePureTiffTagInfo.OnStage44();
					break;
				case TiffTags.ColorMap:
					_purePureTiffTagInfo.OnStage45();
					break;
				case TiffTags.HalftoneHints:
					_purePureTiffTagInfo.OnStage46();
					break;
				case TiffTags.TileWidth:
					_purePureTiffTagInfo.OnStage47();
					break;
				case TiffTags.TileLength:
					_purePureTiffTagInfo.OnStage48();
					break;
				// The tile layout mirrors the strip tags: width 47, length 48, offsets 49, byte
				// counts 50.
				case TiffTags.TileOffsets:
					_purePureTiffTagInfo.OnStage49();
					break;
				case TiffTags.TileByteCounts:
					_purePureTiffTagInfo.OnStage50();
					break;
				case TiffTags.BadFaxLines:
					_purePureTiffTagInfo.OnStage51();
					break;
				case TiffTags.CleanFaxData:
					_purePureTiffTagInfo.OnStage52();
					break;
				case TiffTags.ConsecutiveBadFaxLines:
					_purePureTiffTagInfo.OnStage53();
					break;
				// SubIfd maps to 54, between the fax tags ending at 53 and the ink tags from 55 to
				// 57.
				case TiffTags.SubIfd:
					_purePureTiffTagInfo.OnStage54();
					break;
				case TiffTags.InkSet:
					_purePureTiffTagInfo.OnStage55();
					break;
				case TiffTags.InkNames:
					_purePureTiffTagInfo.OnStage56();
					break;
				case TiffTags.NumberOfInks:
					_purePureTiffTagInfo.OnStage57();
					break;
				case TiffTags.DotRange:
					_purePureTiffTagInfo.OnStage58();
					break;
				case TiffTags.TargetPrinter:
					_purePureTiffTagInfo.OnStage59();
					break;
				case TiffTags.ExtraSamples:
					_purePureTiffTagInfo.OnStage60();
					break;
				case TiffTags.SampleFormat:
					_purePureTiffTagInfo.OnStage61();
					break;
				case TiffTags.SminSampleValue:
					_purePureTiffTagInfo.OnStage62();
					break;
				case TiffTags.SmaxSampleValue:
					_purePureTiffTagInfo.OnStage63();
					break;
				case TiffTags.TransferRange:
					_purePureTiffTagInfo.OnStage64();
					break;
				case TiffTags.ClipPath:
					_purePureTiffTagInfo.OnStage65();
					break;
				case TiffTags.Xclippathunits:
					_purePureTiffTagInfo.OnStage66();
					break;
				case TiffTags.Yclippathunits:
					_purePureTiffTagInfo.OnStage67();
					break;
				case TiffTags.Indexed:
					_purePureTiffTagInfo.OnStage68();
					break;
				// The JPEG-related tags occupy stages 69 to 79, in this order.
				case TiffTags.JpegTables:
					_purePureTiffTagInfo.OnStage69();
					break;
				case TiffTags.OpiProxy:
					_purePureTiffTagInfo.OnStage70();
					break;
				case TiffTags.JpegProc:
					_purePureTiffTagInfo.OnStage71();
					break;
				case TiffTags.JpegInerchangeFormat:
					_purePureTiffTagInfo.OnStage72();
					break;
				case TiffTags.JpegInterchangeFormatLength:
					_purePureTiffTagInfo.OnStage73();
					break;
				case TiffTags.JpegRestartInterval:
					_purePureTiffTagInfo.OnStage74();
					break;
				case TiffTags.JpegLosslessPredictors:
					_purePureTiffTagInfo.OnStage75();
					break;
				case TiffTags.JpegPointTransform:
					_purePureTiffTagInfo.OnStage76();
					break;
				case TiffTags.JpegQTables:
					_purePureTiffTagInfo.OnStage77();
					break;
				case TiffTags.JpegDCtables:
					_purePureTiffTagInfo.OnStage78();
					break;
				case TiffTags.JpegACtables:
					_purePureTiffTagInfo.OnStage79();
					break;
				case TiffTags.YcbcrCoefficients:
					_purePureTiffTagInfo.OnStage80();
					break;
				case TiffTags.YcbcrSubSampling:
					_purePureTiffTagInfo.OnStage81();
					break;
				case TiffTags.YcbcrPositioning:
					_purePureTiffTagInfo.OnStage82();
					break;
				case TiffTags.ReferenceBlackWhite:
					_purePureTiffTagInfo.OnStage83();
					break;
				// XmlPacket, PhotoshopResources and IccProfile map to 84, 87 and 89 respectively.
				case TiffTags.XmlPacket:
					_purePureTiffTagInfo.OnStage84();
					break;
				case TiffTags.OpiImageid:
					_purePureTiffTagInfo.OnStage85();
					break;
				case TiffTags.Refpts:
					_purePureTiffTagInfo.OnStage86();
					break;
				case TiffTags.PhotoshopResources:
					_purePureTiffTagInfo.OnStage87();
					break;
				case TiffTags.Copyright:
					_purePureTiffTagInfo.OnStage88();
					break;
				case TiffTags.IccProfile:
					_purePureTiffTagInfo.OnStage89();
					break;
				// ExifIfdPointer at 90 is the last case, and there is no default branch.
				case TiffTags.ExifIfdPointer:
					_purePureTiffTagInfo.OnStage90();
					break;
			}
		}
	}
}
