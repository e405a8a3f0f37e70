/*
 * Named numeric codes for image metadata and several file formats (EXIF, BMP, CDR, CMX, DICOM,
 * DjVu and DXF/CAD), plus a few small interfaces and a delegate that expose parsed document
 * models. The enums carry no logic of their own; each member's number is what a raw field read
 * from a file is cast to or compared against, so the numbers, not the names or the declaration
 * order, are what matter. Many sets have gaps, start above zero or list members out of numeric
 * order. Casting a number that no member covers still gives a valid enum value with no name, and
 * Enum.IsDefined returns false for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace SelneNo.Exif.Enums
{
	/// <summary>
	/// Members are numbered with gaps (4 jumps to 9, 15 jumps to 17) and end with a catch-all at
	/// 255. Casting 5 or 16 gives an unnamed value that ToString prints as the bare number, so code
	/// that switches over these names needs a default branch.
	/// </summary>
	public enum ExifLightSource : int
	{
		Unknown = 0,
		Daylight = 1,
		Fluorescent = 2,
		Tungsten = 3,
		Flash = 4,
		Fineweather = 9,
		Cloudyweather = 10,
		Shade = 11,
		DaylightFluorescent = 12,
		DayWhiteFluorescent = 13,
		CoolWhiteFluorescent = 14,
		WhiteFluorescent = 15,
		StandardlightA = 17,
		StandardlightB = 18,
		StandardlightC = 19,
		D55 = 20,
		D65 = 21,
		D75 = 22,
		D50 = 23,
		ISOstudiotungsten = 24,
		Otherlightsource = 255,
	}
	/// <summary>
	/// The values run from 0 to 6 in sequence and then skip to 255 for the catch-all member, so a
	/// range check such as value &lt;= Partial leaves out Other.
	/// </summary>
	public enum ExifMeteringMode : int
	{
		Unknown = 0,
		Average = 1,
		Centerweightedaverage = 2,
		Spot = 3,
		MultiSpot = 4,
		MultiSegment = 5,
		Partial = 6,
		Other = 255,
	}
	/// <summary>
	/// This is the only EXIF enum here backed by ushort, which lets a 16-bit field be cast without
	/// widening. Numbering starts at 1, so default(ExifOrientation) is 0 and matches no member; an
	/// uninitialised field therefore reads as an unnamed value rather than TopLeft.
	/// </summary>
	public enum ExifOrientation : ushort
	{
		TopLeft = 1,
		TopRight = 2,
		BottomRight = 3,
		BottomLeft = 4,
		LeftTop = 5,
		RightTop = 6,
		RightBottom = 7,
		LeftBottom = 8,
	}
	/// <summary>
	/// Zero is a named member here (Normal), so an unset field of this type reads as Normal and
	/// cannot be told apart from an explicit Normal.
	/// </summary>
	public enum ExifSaturation : int
	{
		Normal = 0,
		Low = 1,
		High = 2,
	}
	public enum ExifSceneCaptureType : int
	{
		Standard = 0,
		Landscape = 1,
		Portrait = 2,
		NightScene = 3,
	}
	/// <summary>
	/// Numbering starts at 1 and skips 6, so both 0 (the default) and 6 cast to unnamed values.
	/// </summary>
	public enum ExifSensingMethod : int
	{
		Notdefined = 1,
		OneChipColorArea = 2,
		TwoChipColorArea = 3,
		ThreeChipColorArea = 4,
		Colorsequentialarea = 5,
		Trilinearsensor = 7,
		Colorsequentiallinear = 8,
	}
	/// <summary>
	/// Zero is Unknown, so a default-initialised field of this type reports Unknown rather than a
	/// real distance range.
	/// </summary>
	public enum ExifSubjectDistanceRange : int
	{
		Unknown = 0,
		Macro = 1,
		CloseView = 2,
		DistantView = 3,
	}
	/// <summary>
	/// None is 1 rather than 0, so default(ExifUnit) is an unnamed 0 and is not equal to None.
	/// </summary>
	public enum ExifUnit : int
	{
		None = 1,
		Inch = 2,
		Cm = 3,
	}
	public enum ExifWhiteBalance : int
	{
		Auto = 0,
		Manual = 1,
	}
	/// <summary>
	/// Only 1 and 2 are named, so the default value 0 is not a member.
	/// </summary>
	public enum ExifYCbCrPositioning : int
	{
		Centered = 1,
		CoSited = 2,
	}
}
namespace SelneNo.FileFormats.Bmp
{
	/// <summary>
	/// Backed by uint so that the last member, far above 32-bit signed range concerns, fits
	/// alongside the small sequential codes 0 to 6.
	/// </summary>
	public enum BitmapCompression : uint
	{
		Rgb = 0,
		Rle8 = 1,
		Rle4 = 2,
		Bitfields = 3,
		Jpeg = 4,
		Png = 5,
		AlphaBitfields = 6,
		/// <summary>
		/// This member sits far outside the 0 to 6 run, so code that indexes a table by compression
		/// value or range-checks it against AlphaBitfields must treat it separately.
		/// </summary>
		Dxt1 = 0x31545844u,
	}
}
namespace SelneNo.FileFormats.Cdr
{
	/// <summary>
	/// Exposes the parsed CDR object model of an image; implementers return the document that the
	/// image was built from.
	/// </summary>
	public interface ICdrImage
	{
		SelneNo.FileFormats.Cdr.Objects.CdrDocument CdrDocument
		{
			get;
		}
	}
}
namespace SelneNo.FileFormats.Cdr.Const
{
	/// <summary>
	/// Members are declared out of numeric order and the numbers are sparse (1 to 9, 11, 12, 14,
	/// 17, 18, 20, 21, 25, 30, 255), so the declaration order cannot be used as an index. The
	/// numbering differs from the CMX ColorModels enum below (11 is Yiq255 here but LAB there), so
	/// a value cannot be cast from one enum to the other.
	/// </summary>
	public enum CdrColorModel : int
	{
		Cmyk100X01 = 1,
		Cmyk100X02 = 2,
		Cmyk100X14 = 20,
		Cmyk100X15 = 21,
		Cmyk255X03 = 3,
		Cmyk255X11 = 17,
		Cmy = 4,
		Rgb100 = 5,
		Hsb = 6,
		Hls = 7,
		Bw = 8,
		Grayscale = 9,
		Yiq255 = 11,
		LabX12 = 18,
		LabX0C = 12,
		Rgb255 = 255,
		PaletteX19 = 25,
		PaletteX1E = 30,
		Model0x0e = 14,
	}
}
namespace SelneNo.FileFormats.Cdr.Enum
{
	/// <summary>
	/// Backed by short to match a 16-bit field. The numbers skip 3 to 6, and they do not line up
	/// with the CMX FillTypes enum (Texture is 11 here and 8 there).
	/// </summary>
	public enum CdrFillType : short
	{
		None = 0,
		Solid = 1,
		Gradient = 2,
		Pattern = 7,
		Pattern1 = 8,
		Bitmap = 9,
		FullColor = 10,
		Texture = 11,
	}
}
namespace SelneNo.FileFormats.Cmx
{
	/// <summary>
	/// Combines the size contract of IObjectWithSizeF with access to the single CMX page model that
	/// the image was loaded from.
	/// </summary>
	public interface ICmxImage : SelneNo.Interfaces.IObjectWithSizeF
	{
		SelneNo.FileFormats.Cmx.ObjectModel.CmxPage CmxPage
		{
			get;
		}
	}
}
namespace SelneNo.FileFormats.Cmx.ObjectModel
{
	/// <summary>
	/// A container is itself a document element, so Elements can hold further containers and a CMX
	/// page forms a tree; code that walks it has to recurse into each ICmxContainer it meets.
	/// </summary>
	public interface ICmxContainer : SelneNo.FileFormats.Cmx.ObjectModel.ICmxDocElement
	{
		System.Collections.Generic.IList<SelneNo.FileFormats.Cmx.ObjectModel.ICmxDocElement> Elements
		{
			get;
		}
	}
}
namespace SelneNo.FileFormats.Cmx.ObjectModel.Enums
{
	/// <summary>
	/// Line cap styles numbered from 0, so an unset field defaults to Square.
	/// </summary>
	public enum CapsTypes : int
	{
		Square = 0,
		Round = 1,
		ExtendedSquare = 2,
	}

	/// <summary>
	/// Backed by short so a 16-bit command code read from a stream can be cast directly. Members
	/// are listed alphabetically, not numerically; the Begin and End pairs (for example BeginPage 9
	/// and EndPage 10, BeginGroup 13 and EndGroup 14) are what a reader pairs up to track nesting.
	/// Any code not listed casts to an unnamed value, so a dispatch over this enum needs a default
	/// case.
	/// </summary>
	public enum CmxCommandCodes : short
	{
		AddClippingRegion = 88,
		AddGlobalTransform = 94,
		BeginEmbedded = 22,
		BeginGroup = 13,
		BeginLayer = 11,
		BeginPage = 9,
		BeginParagraph = 99,
		BeginProcedure = 17,
		BeginTextGroup = 72,
		BeginTextObject = 70,
		BeginTextStream = 20,
		CharInfo = 101,
		Characters = 102,
		ClearClipping = 90,
		Comment = 2,
		DrawImage = 69,
		DrawChars = 65,
		Ellipse = 66,
		EndEmbedded = 23,
		EndGroup = 14,
		EndLayer = 12,
		EndPage = 10,
		EndParagraph = 100,
		EndSection = 18,
		EndTextGroup = 73,
		EndTextObject = 71,
		EndTextStream = 21,
		JumpAbsolute = 111,
		PolyCurve = 67,
		PopMappingMode = 92,
		PopTint = 104,
		PushMappingMode = 91,
		PushTint = 103,
		Rectangle = 68,
		RemoveLastClippingRegion = 89,
		RestoreLastGlobalTransfo = 95,
		SetCharStyle = 85,
		SetGlobalTransfo = 93,
		SimpleWideText = 86,
		TextFrame = 98,
	}

	/// <summary>
	/// Invalid is 0, so an unset colour model reads as Invalid rather than as a real model.
	/// </summary>
	public enum ColorModels : int
	{
		Invalid = 0,
		Pantone = 1,
		CMYK = 2,
		CMYK255 = 3,
		CMY = 4,
		RGB = 5,
		HSB = 6,
		HLS = 7,
		BW = 8,
		Gray = 9,
		YIQ255 = 10,
		LAB = 11,
		BGR = 12,
		LAB255 = 13,
	}

	/// <summary>
	/// Unknown is 0 and NoFill is 1, so a default-initialised value is Unknown, not "no fill".
	/// </summary>
	public enum FillTypes : int
	{
		Unknown = 0,
		NoFill = 1,
		Uniform = 2,
		Fountain = 3,
		Postscript = 4,
		TwoColorPattern = 5,
		ImportedBitmap = 6,
		FullColorPattern = 7,
		Texture = 8,
	}

	/// <summary>
	/// Numbered 0 to 3 in sequence, so an unset gradient type defaults to Linear.
	/// </summary>
	public enum GradientTypes : int
	{
		Linear = 0,
		Elliptical = 1,
		Conical = 2,
		Rectangular = 3,
	}

	public enum JoinTypes : int
	{
		MiteredCorners = 0,
		RoundCorners = 1,
		BeveledCorners = 2,
	}
	/// <summary>
	/// Marked as flags, so values are combined with bitwise OR and tested with masks. None is bit 1
	/// rather than 0, so it can be set together with other bits and a raw 0 has no name. Bit 8 has
	/// no member, so a byte with that bit set prints with its number in ToString.
	/// </summary>
	[Flags]
	public enum LineTypes : byte
	{
		None = 1,
		Solid = 2,
		Dashed = 4,
		BehindFill = 16,
		ScalePen = 32,
	}
	/// <summary>
	/// NoAlign is 0, so an unset alignment reads as NoAlign rather than Left.
	/// </summary>
	public enum ParagraphHorizontalAlignment : int
	{
		NoAlign = 0,
		Left = 1,
		Center = 2,
		Right = 3,
		FullJustify = 4,
		ForceJustify = 5,
	}
	/// <summary>
	/// Point kinds in a path; BezierTo and BezierSupport are distinct codes, so a reader consuming
	/// points must keep the support points apart from the end points they belong to.
	/// </summary>
	public enum PathJumpTypes : int
	{
		MoveTo = 0,
		LineTo = 1,
		BezierTo = 2,
		BezierSupport = 3,
	}
	public enum TileOffsetTypes : int
	{
		RowOffset = 0,
		ColumnOffset = 1,
	}
	/// <summary>
	/// Inches is 0, so a default-initialised Units value means inches.
	/// </summary>
	public enum Units : int
	{
		Inches = 0,
		Meters = 1,
	}
}
namespace SelneNo.FileFormats.Dicom
{
	/// <summary>
	/// Numbered 0 to 2 in sequence, so an unset colour type defaults to Grayscale8Bit.
	/// </summary>
	public enum ColorType : int
	{
		Grayscale8Bit = 0,
		Grayscale16Bit = 1,
		Rgb24Bit = 2,
	}
	/// <summary>
	/// None is 0, so an unset compression value means uncompressed.
	/// </summary>
	public enum CompressionType : int
	{
		None = 0,
		Jpeg = 1,
		Jpeg2000 = 2,
		Rle = 3,
	}
}
namespace SelneNo.FileFormats.Djvu
{
	/// <summary>
	/// Callback signature that receives each exported DjvuPage; it returns nothing, so a handler
	/// cannot signal back through its return value.
	/// </summary>
	public delegate void OnPageExportedAction(DjvuPage page);
}
namespace SelneNo.FileFormats.Djvu.DataChunks.Enums
{
	/// <summary>
	/// Unknown is 0 and the rest run from 1 to 23 without gaps, so a chunk whose identifier matches
	/// no member can be left as the default Unknown.
	/// </summary>
	internal enum ChunkTypes : int
	{
		Unknown = 0,
		Form = 1,
		Form_Djvm = 2,
		Form_Djvu = 3,
		Form_Djvi = 4,
		Form_Thum = 5,
		Dirm = 6,
		Navm = 7,
		Anta = 8,
		Antz = 9,
		Txta = 10,
		Txtz = 11,
		Djbz = 12,
		Sjbz = 13,
		FG44 = 14,
		BG44 = 15,
		TH44 = 16,
		WMRM = 17,
		FGbz = 18,
		Info = 19,
		Incl = 20,
		BGjp = 21,
		FGjp = 22,
		Smmr = 23,
	}
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
	/// <summary>
	/// Each member name holds its own number (Cad010 is 10), except the first member, which is the
	/// only negative value. Members are not in numeric order, so look values up by number, not by
	/// position.
	/// </summary>
	[Label]
	internal enum CadEntityAttribute : int
	{
		/// <summary>
		/// The only negative member, which keeps it apart from every numeric code in the set.
		/// </summary>
		CadAppEntityName = -1,
		Cad000 = 0,
		Cad001 = 1,
		Cad002 = 2,
		Cad003 = 3,
		Cad005 = 5,
		Cad102 = 102,
		Cad330 = 330,
		Cad331 = 331,
		Cad360 = 360,
		Cad100 = 100,
		Cad101 = 101,
		Cad067 = 67,
		Cad410 = 410,
		Cad008 = 8,
		Cad006 = 6,
		Cad007 = 7,
		Cad347 = 347,
		Cad350 = 350,
		Cad062 = 62,
		Cad105 = 105,
		Cad160 = 160,
		Cad161 = 161,
		Cad162 = 162,
		Cad064 = 64,
		Cad065 = 65,
		Cad068 = 68,
		Cad069 = 69,
		Cad370 = 370,
		Cad048 = 48,
		Cad049 = 49,
		Cad060 = 60,
		Cad092 = 92,
		Cad310 = 310,
		Cad420 = 420,
		Cad421 = 421,
		Cad422 = 422,
		Cad423 = 423,
		Cad424 = 424,
		Cad425 = 425,
		Cad426 = 426,
		Cad427 = 427,
		Cad428 = 428,
		Cad429 = 429,
		Cad430 = 430,
		Cad431 = 431,
		Cad432 = 432,
		Cad433 = 433,
		Cad434 = 434,
		Cad435 = 435,
		Cad436 = 436,
		Cad437 = 437,
		Cad438 = 438,
		Cad439 = 439,
		Cad440 = 440,
		Cad441 = 441,
		Cad390 = 390,
		Cad284 = 284,
		Cad090 = 90,
		Cad010 = 10,
		Cad020 = 20,
		Cad030 = 30,
		Cad011 = 11,
		Cad021 = 21,
		Cad022 = 22,
		Cad031 = 31,
		Cad012 = 12,
		Cad032 = 32,
		Cad013 = 13,
		Cad016 = 16,
		Cad023 = 23,
		Cad026 = 26,
		Cad033 = 33,
		Cad036 = 36,
		Cad040 = 40,
		Cad050 = 50,
		Cad051 = 51,
		Cad053 = 53,
		Cad210 = 210,
		Cad211 = 211,
		Cad212 = 212,
		Cad220 = 220,
		Cad221 = 221,
		Cad222 = 222,
		Cad230 = 230,
		Cad231 = 231,
		Cad232 = 232,
		Cad213 = 213,
		Cad223 = 223,
		Cad233 = 233,
		Cad039 = 39,
		Cad066 = 66,
		Cad041 = 41,
		Cad071 = 71,
		Cad072 = 72,
		Cad073 = 73,
		Cad074 = 74,
		Cad075 = 75,
		Cad076 = 76,
		Cad078 = 78,
		Cad079 = 79,
		Cad042 = 42,
		Cad043 = 43,
		Cad070 = 70,
		Cad091 = 91,
		Cad290 = 290,
		Cad280 = 280,
		Cad281 = 281,
		Cad282 = 282,
		Cad283 = 283,
		Cad289 = 289,
		Cad340 = 340,
		Cad341 = 341,
		Cad171 = 171,
		Cad291 = 291,
		Cad172 = 172,
		Cad343 = 343,
		Cad173 = 173,
		Cad271 = 271,
		Cad272 = 272,
		Cad273 = 273,
		Cad275 = 275,
		Cad276 = 276,
		Cad277 = 277,
		Cad278 = 278,
		Cad279 = 279,
		Cad178 = 178,
		Cad179 = 179,
		Cad294 = 294,
		Cad302 = 302,
		Cad044 = 44,
		Cad177 = 177,
		Cad345 = 345,
		Cad094 = 94,
		Cad293 = 293,
		Cad176 = 176,
		Cad093 = 93,
		Cad292 = 292,
		Cad344 = 344,
		Cad174 = 174,
		Cad175 = 175,
		Cad095 = 95,
		Cad096 = 96,
		Cad342 = 342,
		Cad170 = 170,
		Cad140 = 140,
		Cad145 = 145,
		Cad303 = 303,
		Cad304 = 304,
		Cad305 = 305,
		Cad306 = 306,
		Cad307 = 307,
		Cad308 = 308,
		Cad045 = 45,
		Cad141 = 141,
		Cad142 = 142,
		Cad143 = 143,
		Cad144 = 144,
		Cad295 = 295,
		Cad296 = 296,
		Cad298 = 298,
		Cad014 = 14,
		Cad024 = 24,
		Cad034 = 34,
		Cad015 = 15,
		Cad025 = 25,
		Cad035 = 35,
		Cad038 = 38,
		/// <summary>
		/// Cad16 and Cad016 both have the value 16. Either name parses to the same value, but
		/// ToString on 16 may return either name, so code must not compare these members by their
		/// text.
		/// </summary>
		Cad16 = 16,
		Cad046 = 46,
		Cad047 = 47,
		Cad110 = 110,
		Cad111 = 111,
		Cad112 = 112,
		Cad297 = 297,
		Cad300 = 300,
		Cad301 = 301,
		Cad309 = 309,
		Cad063 = 63,
		Cad411 = 411,
		Cad017 = 17,
		Cad037 = 37,
		Cad027 = 27,
		Cad120 = 120,
		Cad130 = 130,
		Cad121 = 121,
		Cad131 = 131,
		Cad132 = 132,
		Cad122 = 122,
		Cad346 = 346,
		Cad146 = 146,
		Cad061 = 61,
		Cad311 = 311,
		Cad332 = 332,
		Cad333 = 333,
		Cad334 = 334,
		Cad348 = 348,
		Cad361 = 361,
		Cad335 = 335,
		Cad004 = 4,
		Cad052 = 52,
		Cad077 = 77,
		Cad098 = 98,
		Cad099 = 99,
		Cad450 = 450,
		Cad451 = 451,
		Cad452 = 452,
		Cad453 = 453,
		Cad460 = 460,
		Cad461 = 461,
		Cad462 = 462,
		Cad463 = 463,
		Cad464 = 464,
		Cad465 = 465,
		Cad468 = 468,
		Cad469 = 469,
		Cad470 = 470,
		Cad097 = 97,
		Cad147 = 147,
		Cad148 = 148,
		Cad149 = 149,
		Cad270 = 270,
		Cad274 = 274,
		Cad285 = 285,
		Cad286 = 286,
		Cad287 = 287,
		Cad288 = 288,
		Cad371 = 371,
		Cad372 = 372,
		Cad380 = 380,
		/// <summary>
		/// From here the values run from 1000 to 1071 without gaps, so a range check between
		/// Cad1000 and Cad1071 covers this block.
		/// </summary>
		Cad1000 = 1000,
		Cad1001 = 1001,
		Cad1002 = 1002,
		Cad1003 = 1003,
		Cad1004 = 1004,
		Cad1005 = 1005,
		Cad1006 = 1006,
		Cad1007 = 1007,
		Cad1008 = 1008,
		Cad1009 = 1009,
		Cad1010 = 1010,
		Cad1011 = 1011,
		Cad1012 = 1012,
		Cad1013 = 1013,
		Cad1014 = 1014,
		Cad1015 = 1015,
		Cad1016 = 1016,
		Cad1017 = 1017,
		Cad1018 = 1018,
		Cad1019 = 1019,
		Cad1020 = 1020,
		Cad1021 = 1021,
		Cad1022 = 1022,
		Cad1023 = 1023,
		Cad1024 = 1024,
		Cad1025 = 1025,
		Cad1026 = 1026,
		Cad1027 = 1027,
		Cad1028 = 1028,
		Cad1029 = 1029,
		Cad1030 = 1030,
		Cad1031 = 1031,
		Cad1032 = 1032,
		Cad1033 = 1033,
		Cad1034 = 1034,
		Cad1035 = 1035,
		Cad1036 = 1036,
		Cad1037 = 1037,
		Cad1038 = 1038,
		Cad1039 = 1039,
		Cad1040 = 1040,
		Cad1041 = 1041,
		Cad1042 = 1042,
		Cad1043 = 1043,
		Cad1044 = 1044,
		Cad1045 = 1045,
		Cad1046 = 1046,
		Cad1047 = 1047,
		Cad1048 = 1048,
		Cad1049 = 1049,
		Cad1050 = 1050,
		Cad1051 = 1051,
		Cad1052 = 1052,
		Cad1053 = 1053,
		Cad1054 = 1054,
		Cad1055 = 1055,
		Cad1056 = 1056,
		Cad1057 = 1057,
		Cad1058 = 1058,
		Cad1059 = 1059,
		Cad1060 = 1060,
		Cad1061 = 1061,
		Cad1062 = 1062,
		Cad1063 = 1063,
		Cad1064 = 1064,
		Cad1065 = 1065,
		Cad1066 = 1066,
		Cad1067 = 1067,
		Cad1068 = 1068,
		Cad1069 = 1069,
		Cad1070 = 1070,
		Cad1071 = 1071,
		Cad009 = 9,
		Cad349 = 349,
	}
}
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts
{
	/// <summary>
	/// Values rise by one in declaration order from NONE at 0, so comparing two members with &lt;
	/// or &gt; orders them by their position in this list.
	/// </summary>
	[Label]
	internal enum CadAcadVersion : int
	{
		NONE = 0,
		AC1006 = 1,
		AC1009 = 2,
		AC1012 = 3,
		AC1014 = 4,
		AC1015 = 5,
		AC1018 = 6,
		AC1021 = 7,
		AC1024 = 8,
		AC1027 = 9,
		AC1032 = 10,
	}
	/// <summary>
	/// NONE is 0, so an unset type name defaults to NONE.
	/// </summary>
	[Label]
	internal enum CadAcdsTypeName : int
	{
		NONE = 0,
		ACDSDATA = 1,
		ACDSSCHEMA = 2,
		ACDSRECORD = 3,
	}
	/// <summary>
	/// Numbered 0 to 59 in declaration order with no gaps or duplicates; NONE at 0 is the default
	/// for an unset entity type.
	/// </summary>
	[Label]
	internal enum CadEntityTypeName : int
	{
		NONE = 0,
		FACE3D = 1,
		SOLID3D = 2,
		ACAD_PROXY_ENTITY = 3,
		ARC = 4,
		ATTDEF = 5,
		ATTRIB = 6,
		BODY = 7,
		COORDINATIONMODEL = 8,
		DIMENSION = 9,
		ELLIPSE = 10,
		HATCH = 11,
		HELIX = 12,
		HEADER = 13,
		IMAGE = 14,
		INSERT = 15,
		CadCalloutLine = 16,
		CadCalloutData = 17,
		LEADER = 18,
		LIGHT = 19,
		LWPOLYLINE = 20,
		MESH = 21,
		MLINE = 22,
		CadCallOutStyle = 23,
		MLEADERSTYLE = 24,
		MULTILEADER = 25,
		MTEXT = 26,
		OLEFRAME = 27,
		OLE2FRAME = 28,
		POINT = 29,
		POLYLINE = 30,
		RAY = 31,
		REGION = 32,
		SECTION = 33,
		SEQEND = 34,
		SHAPE = 35,
		SOLID = 36,
		SPLINE = 37,
		SUN = 38,
		SURFACE = 39,
		ACAD_TABLE = 40,
		TEXT = 41,
		UNDERLAY = 42,
		PDFUNDERLAY = 43,
		DWFUNDERLAY = 44,
		DGNUNDERLAY = 45,
		VERTEX = 46,
		VIEWPORT = 47,
		WIPEOUT = 48,
		LINE = 49,
		XLINE = 50,
		CIRCLE = 51,
		TRACE = 52,
		TOLERANCE = 53,
		PLANESURFACE = 54,
		REVOLVEDSURFACE = 55,
		EXTRUDEDSURFACE = 56,
		SWEPTSURFACE = 57,
		LOFTEDSURFACE = 58,
		GRAPHICSDATACONTAINER = 59,
	}
	/// <summary>
	/// Numbered 0 to 322 in declaration order with no gaps. Because every number up to 322 is used,
	/// a parsed value can be bounds-checked against DIMMZS, and an array of 323 slots indexed by
	/// this enum gives each member its own slot.
	/// </summary>
	[Label]
	internal enum CadHeaderAttribute : int
	{
		NONE = 0,
		ACADVER = 1,
		ACADMAINTVER = 2,
		AUTHOR = 3,
		KEYWORDS = 4,
		DWGCODEPAGE = 5,
		TITLE = 6,
		SUBJECT = 7,
		DRAGMODE = 8,
		DRAGVS = 9,
		OSMODE = 10,
		BLIPMODE = 11,
		COORDS = 12,
		ATTDIA = 13,
		ATTREQ = 14,
		HANDLING = 15,
		LASTSAVEDBY = 16,
		CUSTOMPROPERTYTAG = 17,
		CUSTOMPROPERTY = 18,
		INSBASE = 19,
		REQUIREDVERSIONS = 20,
		EXTMIN = 21,
		EXTMAX = 22,
		LIMMIN = 23,
		LIMMAX = 24,
		ORTHOMODE = 25,
		REGENMODE = 26,
		FILLMODE = 27,
		QTEXTMODE = 28,
		MIRRTEXT = 29,
		LTSCALE = 30,
		ATTMODE = 31,
		TEXTSIZE = 32,
		TRACEWID = 33,
		TEXTSTYLE = 34,
		CLAYER = 35,
		CELTYPE = 36,
		CECOLOR = 37,
		CELTSCALE = 38,
		COMMENTS = 39,
		DELOBJ = 40,
		DISPSILH = 41,
		DIMSCALE = 42,
		DIMASZ = 43,
		DIMEXO = 44,
		DIMDLI = 45,
		DIMRND = 46,
		DIMDLE = 47,
		DIMEXE = 48,
		DIMTP = 49,
		DIMTM = 50,
		DIMTXT = 51,
		DIMCEN = 52,
		DIMTSZ = 53,
		DIMTOL = 54,
		DIMLIM = 55,
		DIMTIH = 56,
		DIMTOH = 57,
		DIMSE1 = 58,
		DIMSE2 = 59,
		DIMTAD = 60,
		DIMZIN = 61,
		DIMBLK = 62,
		DIMASO = 63,
		DIMSHO = 64,
		DIMPOST = 65,
		DIMAPOST = 66,
		DIMALT = 67,
		DIMALTD = 68,
		DIMALTF = 69,
		DIMLFAC = 70,
		DIMTOFL = 71,
		DIMTVP = 72,
		DIMTIX = 73,
		DIMSOXD = 74,
		DIMSAH = 75,
		DIMBLK1 = 76,
		DIMBLK2 = 77,
		DIMSTYLE = 78,
		DIMCLRD = 79,
		DIMCLRE = 80,
		DIMCLRT = 81,
		DIMTFAC = 82,
		DIMGAP = 83,
		DIMJUST = 84,
		DIMSD1 = 85,
		DIMSD2 = 86,
		DIMTOLJ = 87,
		DIMTZIN = 88,
		DIMALTZ = 89,
		DIMALTTZ = 90,
		DIMFIT = 91,
		DIMUPT = 92,
		DIMDEC = 93,
		DIMTDEC = 94,
		DIMALTU = 95,
		DIMALTTD = 96,
		DIMTXSTY = 97,
		DIMAUNIT = 98,
		DIMADEC = 99,
		DIMALTRND = 100,
		DIMAZIN = 101,
		DIMDSEP = 102,
		DIMATFIT = 103,
		DIMFRAC = 104,
		DIMFAC = 105,
		DIMLDRBLK = 106,
		DIMLUNIT = 107,
		DIMLWD = 108,
		DIMLWE = 109,
		DIMTMOVE = 110,
		DIMFXL = 111,
		DIMFXLON = 112,
		DIMJOGANG = 113,
		DIMTFILL = 114,
		DIMTFILLCLR = 115,
		DIMARCSYM = 116,
		DIMLTYPE = 117,
		DIMLTEX1 = 118,
		DIMLTEX2 = 119,
		DIMTXTDIRECTION = 120,
		LUNITS = 121,
		LUPREC = 122,
		SKETCHINC = 123,
		FILLETRAD = 124,
		AUNITS = 125,
		AUPREC = 126,
		MENU = 127,
		ELEVATION = 128,
		PELEVATION = 129,
		THICKNESS = 130,
		LIMCHECK = 131,
		CHAMFERA = 132,
		CHAMFERB = 133,
		CHAMFERC = 134,
		CHAMFERD = 135,
		SKPOLY = 136,
		TDCREATE = 137,
		TDUCREATE = 138,
		TDUPDATE = 139,
		TDUUPDATE = 140,
		TDINDWG = 141,
		TDUSRTIMER = 142,
		USRTIMER = 143,
		ANGBASE = 144,
		ANGDIR = 145,
		PDMODE = 146,
		PDSIZE = 147,
		PLINEWID = 148,
		SPLFRAME = 149,
		SPLINETYPE = 150,
		SPLINESEGS = 151,
		HANDSEED = 152,
		SURFTAB1 = 153,
		SURFTAB2 = 154,
		SURFTYPE = 155,
		SURFU = 156,
		SURFV = 157,
		UCSBASE = 158,
		UCSNAME = 159,
		UCSORG = 160,
		UCSXDIR = 161,
		UCSYDIR = 162,
		UCSORTHOREF = 163,
		UCSORTHOVIEW = 164,
		UCSORGTOP = 165,
		UCSORGBOTTOM = 166,
		UCSORGLEFT = 167,
		UCSORGRIGHT = 168,
		UCSORGFRONT = 169,
		UCSORGBACK = 170,
		PUCSBASE = 171,
		PUCSNAME = 172,
		PUCSORG = 173,
		PUCSXDIR = 174,
		PUCSYDIR = 175,
		PUCSORTHOREF = 176,
		PUCSORTHOVIEW = 177,
		PUCSORGTOP = 178,
		PUCSORGBOTTOM = 179,
		PUCSORGLEFT = 180,
		PUCSORGRIGHT = 181,
		PUCSORGFRONT = 182,
		PUCSORGBACK = 183,
		USERI1 = 184,
		USERI2 = 185,
		USERI3 = 186,
		USERI4 = 187,
		USERI5 = 188,
		USERR1 = 189,
		USERR2 = 190,
		USERR3 = 191,
		USERR4 = 192,
		USERR5 = 193,
		WORLDVIEW = 194,
		SAVEIMAGES = 195,
		SHADEDGE = 196,
		SHADEDIF = 197,
		TILEMODE = 198,
		MAXACTVP = 199,
		PICKSTYLE = 200,
		PINSBASE = 201,
		PLIMCHECK = 202,
		PEXTMIN = 203,
		PEXTMAX = 204,
		PLIMMIN = 205,
		PLIMMAX = 206,
		UNITMODE = 207,
		VISRETAIN = 208,
		PLINEGEN = 209,
		PSLTSCALE = 210,
		TREEDEPTH = 211,
		CMLSTYLE = 212,
		CMLJUST = 213,
		CMLSCALE = 214,
		PROXYGRAPHICS = 215,
		MEASUREMENT = 216,
		CELWEIGHT = 217,
		CEPSNID = 218,
		ENDCAPS = 219,
		JOINSTYLE = 220,
		LWDISPLAY = 221,
		INSUNITS = 222,
		HYPERLINKBASE = 223,
		STYLESHEET = 224,
		XEDIT = 225,
		CEPSNTYPE = 226,
		PSTYLEMODE = 227,
		FINGERPRINTGUID = 228,
		VERSIONGUID = 229,
		EXTNAMES = 230,
		PSVPSCALE = 231,
		OLESTARTUP = 232,
		SORTENTS = 233,
		INDEXCTL = 234,
		HIDETEXT = 235,
		XCLIPFRAME = 236,
		HALOGAP = 237,
		OBSCOLOR = 238,
		OBSLTYPE = 239,
		INTERSECTIONDISPLAY = 240,
		INTERSECTIONCOLOR = 241,
		DIMASSOC = 242,
		PROJECTNAME = 243,
		CAMERADISPLAY = 244,
		LENSLENGTH = 245,
		CAMERAHEIGHT = 246,
		STEPSPERSEC = 247,
		STEPSIZE = 248,
		/// <summary>
		/// C# identifiers cannot begin with a digit, so this member carries a leading underscore;
		/// code that matches members against header names by text must take that underscore into
		/// account.
		/// </summary>
		_3DDWFPREC = 249,
		PSOLWIDTH = 250,
		PSOLHEIGHT = 251,
		LOFTANG1 = 252,
		LOFTANG2 = 253,
		LOFTMAG1 = 254,
		LOFTMAG2 = 255,
		LOFTPARAM = 256,
		LOFTNORMALS = 257,
		LATITUDE = 258,
		LONGITUDE = 259,
		NORTHDIRECTION = 260,
		TIMEZONE = 261,
		LIGHTGLYPHDISPLAY = 262,
		TILEMODELIGHTSYNCH = 263,
		CMATERIAL = 264,
		SOLIDHIST = 265,
		SHOWHIST = 266,
		DWFFRAME = 267,
		DGNFRAME = 268,
		REALWORLDSCALE = 269,
		INTERFERECOLOR = 270,
		INTERFEREOBJVS = 271,
		INTERFEREVPVS = 272,
		CSHADOW = 273,
		SHADOWPLANELOCATION = 274,
		WFPREC3DD = 275,
		FPREC3DD = 276,
		DIMUNIT = 277,
		VIEWCTR = 278,
		VIEWSIZE = 279,
		REVISIONNUMBER = 280,
		ISOLINES = 281,
		TEXTQLTY = 282,
		FACETRES = 283,
		PELLIPSE = 284,
		BLOCK_CONTROL_OBJECT = 285,
		LAYER_CONTROL_OBJECT = 286,
		STYLE_CONTROL_OBJECT = 287,
		LINETYPE_CONTROL_OBJECT = 288,
		VIEW_CONTROL_OBJECT = 289,
		UCS_CONTROL_OBJECT = 290,
		VPORT_CONTROL_OBJECT = 291,
		APPID_CONTROL_OBJECT = 292,
		SNAPMODE = 293,
		SNAPUNIT = 294,
		SNAPBASE = 295,
		SNAPANG = 296,
		SNAPSTYL = 297,
		SNAPISOPAIR = 298,
		GRIDMODE = 299,
		GRIDUNIT = 300,
		DIMSTYLE_CONTROL_OBJECT = 301,
		ACAD_GROUP = 302,
		ACAD_MLINESTYLE = 303,
		NAMED_OBJECTS = 304,
		LTYPE_BLOCK_RECORD_PAPER_SPACE = 305,
		LTYPE_BLOCK_RECORD_MODEL_SPACE = 306,
		LTYPE_BYLAYER = 307,
		LTYPE_BYBLOCK = 308,
		LTYPE_CONTINUOUS = 309,
		MENUNAME = 310,
		DICTIONARY_LAYOUTS = 311,
		DICTIONARY_PLOTSETTINGS = 312,
		DICTIONARY_PLOTSTYLES = 313,
		DICTIONARY_MATERIALS = 314,
		DICTIONARY_COLORS = 315,
		DICTIONARY_VISUALSTYLE = 316,
		CURRENT_VIEWPORT = 317,
		VIEWPORT_ENTITY_HEADER_CONTROL_OBJECT = 318,
		DIMALTMZF = 319,
		DIMALTMZS = 320,
		DIMMZF = 321,
		DIMMZS = 322,
	}
}
