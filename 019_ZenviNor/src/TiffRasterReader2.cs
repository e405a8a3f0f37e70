/*
 * Holds a group of format-specific helpers from the imaging library. A TIFF reader fetches one
 * tile's bytes from the strip offset and count tables and can convert YCbCr samples. It then
 * decodes the samples and shifts the scanlines into the requested bounds, with a tile renderer
 * calling back into it for each tile. Other members include a CGM arc that becomes a 361-point
 * polyline and a CSS crop value parser that walks a chain of tokens. There are also a 3D bounds
 * scan over transformed vertices, binary record readers, and a GIF graphic-control block whose
 * setters flag it ready only when a value changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.FileFormats.Sat;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.Primitives;

internal sealed partial class TiffRasterReader2 : TiffRasterDecoder, IImageReader
{
	private readonly TiffTileReader4 tileReader;

	private readonly bool convertsColor;

	private readonly IByteTransformer colorConverter;

	private readonly int bitsPerPixel;

	public TiffRasterReader2(TiffTileReader4 tileReader, TiffStreamReader streamReader, RenderOptions6 options, IRenderOptions2 renderOptions)
		: base(streamReader, options, renderOptions, tileReader)
	{
		this.tileReader = tileReader;
		bitsPerPixel = GetLayerSettings().BitsPerPixel;
		// Samples need a separate colour conversion only for YCbCr images whose tiles are not JPEG
		// or OJPEG compressed, and the converter exists only in that case.
		convertsColor = GetLayerSettings().Photometric == TiffPhotometrics.Ycbcr && this.tileReader.GetCompression() != TiffCompressions.Jpeg && this.tileReader.GetCompression() != TiffCompressions.Ojpeg;
		if (convertsColor)
		{
			colorConverter = TiffTileLayout.CreateDecoder(this.tileReader.GetDirectory(), this.tileReader.GetTileWidth(), this.tileReader.GetTileHeight(), GetData());
		}
	}

	public override void SetBounds(Rectangle bounds)
	{
		// The output target falls back to the source when no target is set, and the renderer
		// receives this reader to work over the requested bounds.
		TileRenderer renderer = new TileRenderer(tileReader.GetImageWidth(), tileReader.GetTileWidth(), tileReader.GetTileHeight(), Output, Target ?? Source, ColorMap);
		renderer.RenderTiles(bounds, this);
	}

	public byte[] ReadPixels(int tileIndex, int column, int row, Rectangle bounds)
	{
		// Any planar configuration other than contiguous takes the planar path, and both paths
		// finish with the same region conversion.
		byte[] data = ((GetLayerSettings().PlanarConfiguration != TiffPlanarConfigs.Contiguous) ? ReadPlanarTile(tileIndex, column, row, bounds) : ReadContiguousTile(tileIndex, column, row, bounds));
		return ConvertRegion(data, bounds);
	}

	/// <summary>
	/// Reading a whole region in one call is refused here, so pixel reads go through SetBounds and
	/// ReadPixels instead.
	/// </summary>
	protected override byte[] ReadRegion(Rectangle bounds)
	{
		throw new NotSupportedException();
	}

	private byte[] ReadContiguousTile(int tileIndex, int column, int row, Rectangle bounds)
	{
		// The tile index selects both the byte count and the file offset from the parallel strip
		// tables, so the two tables must have matching lengths.
		long byteCount = tileReader.GetStripByteCounts()[tileIndex];
		long offset = tileReader.GetStripOffsets()[tileIndex];
		byte[] data = new byte[byteCount];
		Reader.ReadBytes(data, 0, offset, byteCount);
		// When no conversion applies, the raw buffer is decoded directly.
		IList<byte> samples = ((!convertsColor) ? data : colorConverter.Transform(data));
		int pixelCount = bounds.Width * bounds.Height;
		int position = 0;
		// The decoder is told how many pixels the bounds hold (width times height), and it reads
		// from position 0 of the samples.
		tileReader.CreateDecoder(Target, GetLayerSettings(), bounds).Decode(samples, samples.Count, pixelCount, ref position);
		return ScanlineShifter.ShiftScanlines(samples, bounds, Source, tileReader);
	}
}
internal sealed partial class CoordinateRecord : Transformer
{
	/// <summary>
	/// The level is fixed at 7, and the level-based factory below accepts only this value.
	/// </summary>
	internal override int GetLevel()
	{
		return 7;
	}

	/// <summary>
	/// Only another CoordinateRecord can be copied, taking its weight and count; any other
	/// transformer yields false with a null result.
	/// </summary>
	protected override bool TryCreate(Transformer source, out Transformer result)
	{
		result = null;
		CoordinateRecord record = source as CoordinateRecord;
		if (record == null)
		{
			return false;
		}
		result = new CoordinateRecord(record.GetWeight(), record.GetCount());
		return true;
	}

	protected override bool TryCreate(int level, double weight, int count, out Transformer result)
	{
		result = null;
		if (level != GetLevel())
		{
			return false;
		}
		result = new CoordinateRecord(weight, count);
		return true;
	}
}
internal sealed class DefaultLineWidthProvider : ItemKindBase
{
	internal override double GetDefaultValue()
	{
		return 115.0;
	}
}
internal sealed class StringDelimiterFilter : ExtractorBase
{
	/// <summary>
	/// 34 is the ASCII double-quote character.
	/// </summary>
	private readonly byte quoteByte = 34;

	public StringDelimiterFilter()
	{
	}

	/// <summary>
	/// Only a StreamTokenParser is accepted, and that parser receives this filter in its ReadToken
	/// call; any other source gives false with a null chunk.
	/// </summary>
	public override bool TryExtract(IHasFlag source, out DataChunk3 chunk)
	{
		StreamTokenParser parser = source as StreamTokenParser;
		if (parser == null)
		{
			chunk = null;
			return false;
		}
		if (parser.ReadToken(this, out chunk))
		{
			return true;
		}
		return false;
	}

	internal bool IsQuoteByte(byte value)
	{
		return value == quoteByte;
	}

	internal DataChunk3 CreateDataBlock(long position, byte[] data)
	{
		return new DefaultKind(position, data);
	}
}
internal sealed class BoundsCalculator4 : ObjectBoundsBase
{
	private Matrix4 transformMatrix;

	public BoundsCalculator4(Image image, ObserverPoint observerPoint)
		: base(image, observerPoint)
	{
		// With no configured matrix, a new default Matrix4 is used.
		transformMatrix = Defaults.GetTransformMatrix() ?? new Matrix4();
	}

	private BRepImage GetBRepImage()
	{
		return (BRepImage)(object)sourceImage;
	}

	/// <summary>
	/// Every vertex of every triple in the entity map widens the inherited min/max fields; a null
	/// map leaves them as they were.
	/// </summary>
	public override void Calculate()
	{
		if (GetBRepImage().GetEntityMap() != null)
		{
			foreach (List<YmiTriple> triples in GetBRepImage().GetEntityMap().Values)
			{
				foreach (YmiTriple triple in triples)
				{
					using (IEnumerator<Vector3D2> enumerator = triple.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Vector3D2 vertex = enumerator.Current;
							// Each vertex is passed as homogeneous (x, y, z, 1), and only the
							// first three results are used.
							double[] transformed = transformMatrix.Transform(new double[4]
							{
								vertex.GetX(),
								vertex.GetY(),
								vertex.GetZ(),
								1.0
							});
							minX = Math.Min(minX, transformed[0]);
							maxX = Math.Max(maxX, transformed[0]);
							minY = Math.Min(minY, transformed[1]);
							maxY = Math.Max(maxY, transformed[1]);
							minZ = Math.Min(minZ, transformed[2]);
							maxZ = Math.Max(maxZ, transformed[2]);
						}
					}
				}
			}
		}
	}
}
internal sealed class CircularArcConverter : CgmCommandBase
{
	public override Dictionary<ClassCode, int> ClassCodeCounts()
	{
		// The counts map registers one element code, 15, under the graphical primitive class.
		return new Dictionary<ClassCode, int> { { ClassCode.GraphicalPrimitiveElements, 15 } };
	}

	public override ShapeGroup ConvertCircularArc(Command command, CgmRenderer renderer, bool boundsOnly)
	{
		CircularArcCentre arc = command as CircularArcCentre;
		if (arc == null)
		{
			return null;
		}
		Matrix4 matrix = CreateState(renderer);
		List<Vector3D2> points = new List<Vector3D2>();
		double centerX = arc.Center.X;
		double centerY = arc.Center.Y;
		double radius = arc.Radius;
		// Dividing both deltas by the radius keeps their ratio unchanged, so for a positive radius
		// the angles are those of the raw delta vectors.
		double startAngle = Math.Atan2((double)arc.StartDeltaY / radius, (double)arc.StartDeltaX / radius);
		double endAngle = Math.Atan2((double)arc.EndDeltaY / radius, (double)arc.EndDeltaX / radius);
		// A sweep that would run backwards is moved forward by 2π, so the arc always runs with
		// rising angle. For example, start π/2 and end 0 become start π/2 and end 2π, a sweep of
		// 3π/2. Start and end vectors that coincide give a full circle.
		if (endAngle < startAngle || Math.Abs(endAngle - startAngle) < 0.0001)
		{
			endAngle += Math.PI * 2.0;
		}
		int segmentCount = 360;
		// The inclusive loop produces 361 points, so both the start and the end point are
		// included.
		for (int i = 0; i <= segmentCount; i++)
		{
			double angle = startAngle + (endAngle - startAngle) * (double)i / (double)segmentCount;
			double x = Math.Cos(angle) * radius + centerX;
			double y = Math.Sin(angle) * radius + centerY;
			Point3D point = new Point3D(x, y, 0.0);
			point.ApplyTransform(matrix);
			points.Add(new Vector3D2(point.X, point.Y, point.Z));
		}
		// In bounds-only mode the points only widen the renderer's bounds, and no shape is
		// returned.
		if (boundsOnly)
		{
			renderer.ExpandBounds(points);
			return null;
		}
		ShapeGroup group = ShapeGroup.FromShapes(points.ToArray(), false);
		ApplyDefaultLineStyle(group, renderer, command);
		return group;
	}
}
internal sealed class CropParameterParser : PropertyRecordFactory
{
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923517150);
	}

	public override CssProperty GetValueType()
	{
		return CssProperty.Crop;
	}

	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Auto;
	}

	public override CodedValue CreateExpression(IValueAccessor value, StyleResolver resolver)
	{
		// The token's short value picks the form: 12 gives None, 35 must spell the Auto keyword,
		// and 41 and 38 begin four-operand forms. Any other value throws.
		switch (value.GetShortValue())
		{
		default:
			throw FromIdentifier(value);
		case 12:
			return StyleCatalog.Primitives2.None;
		case 35:
			if (!value.GetDescription().Equals(StyleCatalog.Primitives2.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
			{
				throw FromString(value.GetDescription());
			}
			return StyleCatalog.Primitives2.Auto;
		case 41:
			// Form 41 is accepted only when the title matches the expected name (compared without
			// regard to case). Its operands then follow from the sibling token.
			if (!value.GetTitle().Equals(ResourceStrings2.GetString(-923512071), StringComparison.InvariantCultureIgnoreCase))
			{
				throw FromIdentifier(value);
			}
			value = value.GetSibling();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase dv = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			// Operands must be separated by tokens whose short value is 0; a missing or different
			// token throws.
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase ao = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase jt = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase at = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			// Exactly four operands are allowed, so any token after the fourth throws.
			if (value != null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			return new CompositeText(dv, ao, jt, at);
		case 38:
		{
			// Form 38 reads the same four-operand chain as form 41 but does no title check.
			value = value.GetSibling();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase pc = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase pd = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase lo = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value == null || value.GetShortValue() != 0)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			value = value.GetNext();
			if (value == null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			KeyedPropertyBase oe = ParseNestedOperand(value, resolver);
			value = value.GetNext();
			if (value != null)
			{
				throw FromTypeName(ResourceStrings2.GetString(-923512369));
			}
			return new CompositeExpression(pc, pd, lo, oe);
		}
		}
	}

	/// <summary>
	/// An identifier operand must be the Auto keyword. Any other token type is built by the base
	/// factory and cast to KeyedPropertyBase, so a result of another type throws.
	/// </summary>
	internal KeyedPropertyBase ParseNestedOperand(IValueAccessor value, StyleResolver resolver)
	{
		if (value.GetShortValue() != 35)
		{
			return (KeyedPropertyBase)base.CreateExpression(value, resolver);
		}
		if (!value.GetDescription().Equals(StyleCatalog.Primitives2.Auto.GetStringValue(), StringComparison.InvariantCultureIgnoreCase))
		{
			throw FromString(value.GetDescription());
		}
		return StyleCatalog.Primitives2.Auto;
	}
}
internal sealed class DataWrapperSerializer : HeaderCodec
{
	/// <summary>
	/// Nothing is read from the stream. The incoming value is wrapped in a FlagsField2 that
	/// replaces it, and the method always reports success.
	/// </summary>
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
	{
		FlagsField2 flagsField = new FlagsField2(value);
		value = flagsField;
		return true;
	}

	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resources)
	{
	}
}
internal sealed class ExtendedDataSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		ImageBlock4 block = new ImageBlock4(value);
		// The fields are read in a fixed order: rectangle, then a 32-bit length, then the payload
		// bytes.
		block.SetBounds(RectangleIO.ReadRect(reader));
		int length = reader.ReadInt32();
		block.SetFlags(length);
		// The length is stored even when it is zero or negative, but payload bytes are read only
		// for a positive length.
		if (length > 0)
		{
			block.SetPayload(reader.ReadBytes(length));
		}
		value = block;
		return true;
	}
}
internal sealed class GifGraphicControlExtension : ReadableLoaderBase
{
	private ushort delay;

	private byte flags;

	private byte transparentIndex;

	public GifGraphicControlExtension(byte flags, ushort delay, byte transparentIndex)
	{
		this.flags = flags;
		this.delay = delay;
		this.transparentIndex = transparentIndex;
	}

	public GifGraphicControlExtension(ushort delay, bool hasTransparency, byte transparentIndex, bool userInput, ColorDepth disposalMethod)
	{
		// The packed byte is built from the separate flags, which validates the disposal method.
		flags = BuildPackedFlags(hasTransparency, userInput, disposalMethod);
		this.delay = delay;
		this.transparentIndex = transparentIndex;
	}

	public ushort GetDelay()
	{
		return delay;
	}

	public void SetDelay(ushort value)
	{
		// Each setter marks the block ready only when the stored value actually changes.
		if (delay != value)
		{
			delay = value;
			SetReady(true);
		}
	}

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		if (flags != value)
		{
			flags = value;
			SetReady(true);
		}
	}

	public byte GetTransparentIndex()
	{
		return transparentIndex;
	}

	public void SetTransparentIndex(byte value)
	{
		if (value != transparentIndex)
		{
			transparentIndex = value;
			SetReady(true);
		}
	}

	public ColorDepth GetDisposalMethod()
	{
		// The disposal method occupies bits 2 to 4 (mask 0x1C), so flags 0x09 give (0x08 >> 2) =
		// 2.
		return (ColorDepth)((flags & 0x1C) >> 2);
	}

	public void SetDisposalMethod(ColorDepth value)
	{
		byte method = (byte)value;
		if (method > 7)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687508), ResourceStrings2.GetString(-923687503));
		}
		// Mask 0xE3 clears bits 2 to 4 and keeps the others. For example, flags 0x01 with method 2
		// give 0x01 | 0x08 = 0x09.
		byte cleared = (byte)(flags & 0xE3);
		byte updated = cleared;
		updated |= (byte)(method << 2);
		if (flags != updated)
		{
			flags = updated;
			SetReady(true);
		}
	}

	public bool GetUserInputFlag()
	{
		// Bit 1 holds the user-input flag and bit 0 holds the transparency flag.
		return (flags & 2) > 0;
	}

	public void SetUserInputFlag(bool value)
	{
		byte updated = flags;
		if (value)
		{
			updated |= 2;
		}
		else
		{
			updated &= 0xFD;
		}
		if (flags != updated)
		{
			flags = updated;
			SetReady(true);
		}
	}

	public bool GetTransparencyFlag()
	{
		return (flags & 1) > 0;
	}

	public void SetTransparencyFlag(bool value)
	{
		byte updated = flags;
		if (value)
		{
			updated |= 1;
		}
		else
		{
			updated &= 0xFE;
		}
		if (flags != updated)
		{
			flags = updated;
			SetReady(true);
		}
	}

	public static byte BuildPackedFlags(bool hasTransparency, bool userInput, ColorDepth disposalMethod)
	{
		// For example, transparency true, user input false and method 1 pack to 0x01 | (1 << 2) =
		// 0x05. A method above 7 would not fit in three bits and throws.
		byte packed = 0;
		if (hasTransparency)
		{
			packed = 1;
		}
		if (userInput)
		{
			packed |= 2;
		}
		byte method = (byte)disposalMethod;
		if (method > 7)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687527), ResourceStrings2.GetString(-923687570));
		}
		packed |= (byte)(method << 2);
		return packed;
	}

	public override void WriteTo(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923687588));
		}
		// Writes the GIF extension introducer, the graphic-control label and the block size of 4,
		// followed by the packed flags.
		stream.WriteByte(33);
		stream.WriteByte(249);
		stream.WriteByte(4);
		stream.WriteByte(flags);
		// BitConverter gives the two bytes of the delay in the machine's byte order; the
		// transparent index and a zero terminator byte follow.
		byte[] bytes = BitConverter.GetBytes(delay);
		stream.Write(bytes, 0, bytes.Length);
		stream.WriteByte(transparentIndex);
		stream.WriteByte(0);
	}
}
internal sealed class ImageFileInfo
{
	private uint frameWidth;

	private uint frameHeight;

	private uint frameDepth;

	private TreeNode11[] tileBlocks;

	private uint totalLength;

	public uint GetFrameWidth()
	{
		return frameWidth;
	}

	public void SetFrameWidth(uint value)
	{
		frameWidth = value;
	}

	public uint GetFrameHeight()
	{
		return frameHeight;
	}

	public void SetFrameHeight(uint value)
	{
		frameHeight = value;
	}

	public uint GetFrameDepth()
	{
		return frameDepth;
	}

	public void SetFrameDepth(uint value)
	{
		frameDepth = value;
	}

	public TreeNode11[] GetTileBlocks()
	{
		return tileBlocks;
	}

	public void SetTileBlocks(TreeNode11[] value)
	{
		tileBlocks = value;
	}

	public uint GetTotalLength()
	{
		return totalLength;
	}

	public void SetTotalLength(uint value)
	{
		totalLength = value;
	}
}
internal sealed class SelectionOptions : CounterBase
{
	/// <summary>
	/// The index starts at -1 and stays there until it is set.
	/// </summary>
	private int selectionIndex = -1;

	public SelectionOptions(ImageWrapper2 source)
		: base(source)
	{
	}

	public SelectionOptions()
		: base(HandlerKey.Selection)
	{
	}

	public int GetSelectionIndex()
	{
		return selectionIndex;
	}

	public void SetSelectionIndex(int value)
	{
		selectionIndex = value;
	}
}
