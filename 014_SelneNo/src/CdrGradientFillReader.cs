/*
 * Decodes one fill record into the CdrFill passed in and registers it in the document's fill table
 * under its id. The record starts with an Int32 id, then an Int16 graphic type for versions 1300
 * and later, then an Int16 fill type. The fill type picks a branch that reads a uniform color, a
 * gradient with stops, or tiled image parameters. Field offsets move with context.Version, so most
 * branches skip byte counts chosen by version thresholds. Every color read, including each
 * gradient stop, is given an RGB value through the document's color profiles.
 */
using System.IO;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

/// <summary>
/// CdrFill parser
/// </summary>
internal sealed class CdrGradientFillReader : CdrObjectReader
{
	protected override void ReadObjectBody(ChunkStreamReader reader, CdrImageLoader context, CdrObject innerItem, int recordLength)
	{
		// Records that are not a CdrFill are ignored without reading, so the stream stays where it
		// was.
		var fill = innerItem as CdrFill;
		if (fill == null)
			return;

		// byte 0-3
		var fillId = reader.ReadInt32();

		// From version 1300 a graphic type sits between 4 and 2 skipped bytes. It later chooses
		// the gap before the second color in image fills 7 and 8, and before the image index in
		// fill 11.
		var graphicType = (short)0;
		if (context.Version >= 1300)
		{
			reader.GetStream().Seek(4, SeekOrigin.Current);
			graphicType = reader.ReadInt16();
			reader.GetStream().Seek(2, SeekOrigin.Current);
		}

		var fillType = reader.ReadInt16();

		var color1 = new CdrColor();
		var color2 = new CdrColor();
		CdrImageFill imageFill = null;
		var gradient = new CdrGradient();

		// Fill types outside 0..11 are treated as uniform after skipping 15 bytes. Types 0 and 3
		// to 6 match no case, so only the id and type are stored, with default colors, default
		// gradient and no image fill.
		if (fillType < 0 || fillType > 11)
		{
			fillType = 1;
			reader.GetStream().Seek(15, SeekOrigin.Current);
		}

		switch (fillType)
		{
			case 1: // uniform fill
				reader.GetStream().Seek(2 + (context.Version >= 1300 ? 11 : 0), SeekOrigin.Current);
				color1 = reader.ReadColor(context.Version);
				break;
			// The gradient fill reads a type, edge offset, angle, center offsets, mode, midpoint
			// and a stop count, then that many stops.
			case 2:
				reader.GetStream().Seek(context.Version >= 1300 ? 8 : 2, SeekOrigin.Current);

				// byte 16
				gradient.Type = reader.ReadByteValue();

				if (context.Version >= 1300)
				{
					reader.GetStream().Seek(17, SeekOrigin.Current);
					gradient.EdgeOffset = reader.ReadInt16();
				}
				else if (context.Version >= 600)
				{
					reader.GetStream().Seek(19, SeekOrigin.Current);
					gradient.EdgeOffset = reader.ReadInt32();
				}
				else
				{
					reader.GetStream().Seek(11, SeekOrigin.Current);
					gradient.EdgeOffset = reader.ReadInt16();
				}

				gradient.Angle = reader.ReadAngle(context.Precision);

				gradient.CenterXOffset = reader.ReadSizedInt(context.Precision);

				gradient.CenterYOffset = reader.ReadSizedInt(context.Precision);

				if (context.Version >= 600)
				{
					reader.GetStream().Seek(2, SeekOrigin.Current);
				}

				gradient.Mode = (byte)reader.ReadSizedValue(context.Precision);

				// The midpoint is a percentage byte, so 50 becomes 0.5.
				gradient.MidPoint = reader.ReadByteValue() / 100.0;

				reader.GetStream().Seek(1, SeekOrigin.Current);

				// A stop count of zero or below leaves Stops empty.
				var vector = (short)reader.ReadSizedValue(context.Precision);
				if (context.Version >= 1300)
				{
					reader.GetStream().Seek(3, SeekOrigin.Current);
				}

				for (var i = 0; i < vector; ++i)
				{
					var gradientStop = new CdrGradientStop();

					gradientStop.Color = reader.ReadColor(context.Version);
					gradientStop.Color.RgbColorValue = ColorConverter3.RgbColorValue(gradientStop.Color, context.GetColorProfiles());

					if (context.Version >= 1400)
					{
						// undocumented skip 26 bytes
						reader.GetStream().Seek(26, SeekOrigin.Current);
					}
					else if (context.Version >= 1300)
					{
						// undocumented skip 5 bytes
						reader.GetStream().Seek(5, SeekOrigin.Current);
					}

					// Only the low 16 bits count, as a percentage, so a value of 100 gives an
					// offset of 1.0.
					gradientStop.Offset = (reader.ReadSizedValue(context.Precision) & 65535) / 100.0;

					if (context.Version >= 1300)
					{
						// undocumented skip 3 bytes
						reader.GetStream().Seek(3, SeekOrigin.Current);
					}

					gradient.Stops.Add(gradientStop);
				}

				break;
			// Types 7 and 8 read an image size, a tile rectangle, tile offsets, rotation and
			// flags, then two colors separated by a version-dependent gap.
			case 7:
			case 8:
				if (context.Version >= 1300)
				{
					reader.GetStream().Seek(8, SeekOrigin.Current);
				}
				else
				{
					reader.GetStream().Seek(2, SeekOrigin.Current);
				}

				var imageSize = reader.ReadInt32();

				var rectWidth = reader.ReadSizedInt(context.Precision);

				var rectHeight = reader.ReadSizedInt(context.Precision);

				double tileOffsetX = 0, tileOffsetY = 0;

				// Before version 900 tile offsets are stored in hundredths, so 5000 reads as 50.0.
				// Later versions skip these 4 bytes and keep 0.
				if (context.Version < 900)
				{
					tileOffsetX = reader.ReadInt16() / 100.0;

					tileOffsetY = reader.ReadInt16() / 100.0;
				}
				else
				{
					reader.GetStream().Seek(4, SeekOrigin.Current);
				}

				// angle 0 - 360
				var rotationAngle = reader.ReadInt16() / 100.0;

				var flags = reader.ReadByteValue();

				// Sizes become inches by dividing by 1000 before version 600 and by 254000 from
				// then on, so 254000 at version 1300 gives 1.0.
				var actualWidthInInches = rectWidth / (context.Version < 600 ? 1000.0 : 254000.0);
				var actualHeightInInches = rectHeight / (context.Version < 600 ? 1000.0 : 254000.0);
				bool isReferencePointPercentageTileOffset = false;

				// Flag bit 0x04 before version 900 marks percentage tiling, and width and height
				// are then read as hundredths, so 5000 gives 50.0.
				if ((flags & 0x04) != 0 && context.Version < 900)
				{
					isReferencePointPercentageTileOffset = true;
					actualWidthInInches = rectWidth / 100.0;
					actualHeightInInches = rectHeight / 100.0;
				}

				reader.GetStream().Seek(context.Version >= 1300 ? 6 : 1, SeekOrigin.Current);

				color1 = reader.ReadColor(context.Version);

				// Graphic type 148, or 140 from version 1600, puts 31 bytes before the second
				// color; other types put 10.
				if (context.Version >= 1300)
				{
					if (graphicType == 148  || (context.Version >= 1600 && graphicType == 140))
					{
						reader.GetStream().Seek(31, SeekOrigin.Current);
					}
					else
					{
						reader.GetStream().Seek(10, SeekOrigin.Current);
					}
				}

				color2 = reader.ReadColor(context.Version);

				imageFill = new CdrImageFill(imageSize
					, actualWidthInInches
					, actualHeightInInches
					, isReferencePointPercentageTileOffset
					, tileOffsetX
					, tileOffsetY
					, rotationAngle
					, flags);

				break;
			// Before version 600 this record is stored as fill type 10.
			case 9:
				if (context.Version < 600)
				{
					fillType = 10;
				}

				reader.GetStream().Seek(2, SeekOrigin.Current);

				var imageNumber = reader.ReadSizedValue(context.Precision);
				if (context.Version >= 1600)
				{
					reader.GetStream().Seek(26, SeekOrigin.Current);
				}
				else if (context.Version >= 1300)
				{
					reader.GetStream().Seek(2, SeekOrigin.Current);
				}

				var width = reader.ReadSizedValue(context.Precision);
				var height = reader.ReadSizedValue(context.Precision);

				double tileOffsetXn = 0, tileOffsetYn = 0;

				if (context.Version < 900)
				{
					tileOffsetXn = reader.ReadInt16() / 100.0;

					tileOffsetYn = reader.ReadInt16() / 100.0;
				}
				else
				{
					// unknown 4 bytes
					reader.GetStream().Seek(4, SeekOrigin.Current);
				}

				var rotationAnglen = reader.ReadInt16() / 100.0;

				var flagn = reader.ReadByteValue();

				var rectWidthInInches = width / (context.Version < 600 ? 1000.0 : 254000.0);
				var rectHeightInInches = height / (context.Version < 600 ? 1000.0 : 254000.0);

				var isReferencePointPercentageTileOffsetn = false;

				if ((flagn & 0x04) != 0 && context.Version < 900)
				{
					isReferencePointPercentageTileOffsetn = true;
					rectWidthInInches = width / 100.0;
					rectHeightInInches  = height / 100.0;
				}

				reader.GetStream().Seek(context.Version >= 1300 ? 17 : 21, SeekOrigin.Current);

				// From version 600 the image number read before the size is replaced by the value
				// found after the 17 or 21 skipped bytes.
				if (context.Version >= 600)
				{
					imageNumber = reader.ReadSizedValue(context.Precision);
				}

				imageFill = new CdrImageFill(imageNumber
					, rectWidthInInches
					, rectHeightInInches
					, isReferencePointPercentageTileOffsetn
					, tileOffsetXn
					, tileOffsetYn
					, rotationAnglen
					, flagn);

				break;
			case 10:
				if (context.Version >= 1300)
				{
					// ScanChildSelector leaves the stream at the first unrecognized selector. The
					// extra 4-byte step back makes the image index read start 4 bytes before that
					// selector.
					ScanChildSelector(context, reader);
					reader.GetStream().Seek(-4, SeekOrigin.Current);
				}
				else
				{ 
					reader.GetStream().Seek(2, SeekOrigin.Current);
				}

				var imageIndex = reader.ReadSizedValue(context.Precision);

				var rectWidth2 = reader.ReadSizedValue(context.Precision);

				var rectHeight2 = reader.ReadSizedValue(context.Precision);

				double tileOffsetX2 = 0, tileOffsetY2 = 0;

				if (context.Version < 900)
				{
					tileOffsetX2 = reader.ReadInt16() / 100.0;

					tileOffsetY2 = reader.ReadInt16() / 100.0;
				}
				else
				{
					reader.GetStream().Seek(4, SeekOrigin.Current);
				}

				// angle 0 - 360
				var rotationAngle2 = reader.ReadInt16() / 100.0;

				var flags2 = reader.ReadByteValue();

				var actualWidthInInches2 = rectWidth2 / (context.Version < 600 ? 1000.0 : 254000.0);
				var actualheightInInches2 = rectHeight2 / (context.Version < 600 ? 1000.0 : 254000.0);
				var isReferencePointPercentageTileOffset2 = false;

				if ((flags2 & 0x04) != 0 && context.Version < 900)
				{
					isReferencePointPercentageTileOffset2 = true;
					actualWidthInInches2 = rectWidth2 / 100.0;
					actualheightInInches2 = rectHeight2 / 100.0;
				}

				reader.GetStream().Seek(context.Version >= 1300 ? 17 : 21, SeekOrigin.Current);

				if (context.Version >= 600)
				{
					imageIndex = reader.ReadSizedValue(context.Precision);
				}

				imageFill = new CdrImageFill(imageIndex
					, actualWidthInInches2
					, actualheightInInches2
					, isReferencePointPercentageTileOffset2
					, tileOffsetX2
					, tileOffsetY2
					, rotationAngle2
					, flags2);
				break;
			// Fill 11 defaults to a one-inch percentage tile with zero offsets and zero angle.
			// Before version 600 only an Int32 image index follows the 2 skipped bytes.
			case 11:
				if (context.Version < 600)
				{
					fillType = 10;
				}

				if (context.Version >= 1300)
				{
					reader.GetStream().Seek(graphicType == 398 ? 36 : 1, SeekOrigin.Current);
				}
				else
				{
					reader.GetStream().Seek(2, SeekOrigin.Current);
				}

				var imgIndex = reader.ReadInt32();

				double actualWidthInInches3 = 1.0, actualheightInInches3 = 1.0;

				var isReferencePointPercentageTileOffset3 = true;

				double x3 = 0.0, y3 = 0.0, angle3 = 0.0;
				byte flags3 = 0;

				if (context.Version >= 600)
				{
					var bitmapPatternWidth = reader.ReadSizedValue(context.Precision);

					var bitmapPatternHeight = reader.ReadSizedValue(context.Precision);

					if (context.Version < 900)
					{
						x3 = reader.ReadInt16() / 100.0;
						y3 = reader.ReadInt16() / 100.0;
					}
					else
					{
						reader.GetStream().Seek(4, SeekOrigin.Current);
					}

					// angle 0 - 360
					angle3 = reader.ReadInt16() / 100.0;

					flags3 = reader.ReadByteValue();

					actualWidthInInches3 = bitmapPatternWidth / (context.Version < 600 ? 1000.0 : 254000.0);
					actualheightInInches3 = bitmapPatternHeight / (context.Version < 600 ? 1000.0 : 254000.0);

					isReferencePointPercentageTileOffset3 = false;
					if ((flags3 & 0x04) != 0 && context.Version < 900)
					{
						isReferencePointPercentageTileOffset3 = true;
						actualWidthInInches3 = bitmapPatternWidth / 100.0;
						actualheightInInches3 = bitmapPatternHeight / 100.0;
					}

					reader.GetStream().Seek(context.Version >= 1300 ? 17 : 21, SeekOrigin.Current);

					imgIndex = reader.ReadSizedValue(context.Precision);
				}

				imageFill = new CdrImageFill(imgIndex
					, actualWidthInInches3
					, actualheightInInches3
					, isReferencePointPercentageTileOffset3
					, x3
					, y3
					, angle3
					, flags3);

				break;
		}

		// Color1 and Color2 are converted for every fill type, including the default colors of
		// types that read none.
		fill.Id = fillId;
		fill.FillType = (CdrFillType)fillType;
		fill.Color1 = color1;
		fill.Color1.RgbColorValue = ColorConverter3.RgbColorValue(color1, context.GetColorProfiles());
		fill.Color2 = color2;
		fill.Color2.RgbColorValue = ColorConverter3.RgbColorValue(color2, context.GetColorProfiles());
		fill.Gradient = gradient;
		fill.ImageFill = imageFill;

		context.CdrDocument.Fills.Add(fillId, fill);
	}

	/// <summary>
	/// Walks tagged Int32 selectors from the current position. Selector 1300 skips a 4-byte payload
	/// and 1600 skips a length-prefixed payload. Any other value is rewound so the stream points at
	/// it, and the loop ends. Versions below 1300 read nothing.
	/// </summary>
	private void ScanChildSelector(CdrImageLoader context, ChunkStreamReader streamReader)
	{
		if (context.Version < 1300)
		{
			return;
		}

		var finish = false;

		while (!finish)
		{
			var selector = streamReader.ReadInt32();

			switch (selector)
			{
				case 1300:
					streamReader.GetStream().Seek(4, SeekOrigin.Current);
					break;
				case 1600:
					var length = streamReader.ReadInt32();
					streamReader.GetStream().Seek(length, SeekOrigin.Current);
					break;
				default:
					streamReader.GetStream().Seek(-4, SeekOrigin.Current);
					finish = true;
					break;
			}
		}
	}
}
