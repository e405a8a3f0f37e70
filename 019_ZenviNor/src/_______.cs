/*
 * Holds five unrelated pieces of imaging code. The first is an abstract sample transform with
 * factories that pick a concrete transform from a TransformKind. The second is a renderer
 * decorator that clips spans and run-length rows to a rectangle before passing them on. The third
 * is a serializable wrapper for a shape. The fourth is a Lanczos-3 resizer that keeps a seven-row
 * window of source pixels in a ring buffer, held in memory or, when memory runs out, in a stream.
 * The last is an exporter that reads a canvas region and converts it to bytes, or runs an exporter
 * with the owner's layout detached.
 */
using System;
using ZenviNor;

/// <summary>
/// Base for transforms over one data accessor; subclasses supply the abstract members, and the
/// static Create overloads are the usual way to obtain an instance.
/// </summary>
internal abstract class ResamplerBase2 {
	protected DataAccessor ColorModel;

	protected VectorOps PixelSource;

	public abstract bool IsAvailable( );

	public abstract TransformKind GetSamplingMode( );

	public abstract bool TryResample(IntView startPoint, IntView endPoint, int startPointRef, int endPointRef, int[] contours);

	public abstract bool TryResampleBounded(IntView c1Point, IntView c2Point, int c1Ref, int c2Ref, int[] optionalContours);

	protected ResamplerBase2(DataAccessor colorModel, VectorOps pixelSource) {
		this.ColorModel = colorModel;
		this.PixelSource = pixelSource;
	}

	public DataAccessor GetColorModel( ) {
		return this.ColorModel;
	}

	#region Instance methods

	/// <summary>
	/// Default answers for subclasses that don't override them: zero samples,
	/// VertexAttribute2.Invalid for any index, and no accessor supported.
	/// </summary>
	public virtual int GetSampleCount() {
		return 0;
	}

	public virtual VertexAttribute2 GetAttribute(int value) {
		return VertexAttribute2.Invalid;
	}

	public virtual bool Supports(DataAccessor accessor) {
		return false;
	}

	public virtual bool IsSourceReady() {
		return PixelSource.IsFixedSize();
	}

	public virtual ClassKind GetSourceInfo() {
		return PixelSource.GetCode();
	}

	/// <summary>
	/// The result is exactly what PixelSource.Accepts reports for the writer; the ByteReader
	/// overload below works the same way.
	/// </summary>
	public virtual bool Contains(BitWriter9 writer) {
		if (!PixelSource.Accepts(writer)) {
			return false;
		}
		return true;
	}

	public virtual bool Contains(ByteReader reader) {
		if (!PixelSource.Accepts(reader)) {
			return false;
		}
		return true;
	}

	#endregion Instance methods

	#region Static methods

	/// <summary>
	/// Only None yields null; every other kind, Auto included, gets a BlockTransform.
	/// </summary>
	public static ResamplerBase2 Create(TransformKind kind, DataAccessor accessor, VectorOps vectorOps) {
		if (kind == TransformKind.None) {
			return null;
		}

		return new BlockTransform(accessor, vectorOps);
	}

	/// <summary>
	/// Auto is resolved through the entry list's input before any other check, so a resolution of
	/// None still returns null.
	/// </summary>
	public static ResamplerBase2 Create(EntryListBase entries, TransformKind kind, int index, VectorOps vectorOps) {
		DataAccessor accessor = entries.GetSource().GetAccessor(index);
		if (kind == TransformKind.Auto) {
			kind = entries.GetInput().ResolveKind(entries.GetAccessMode(), accessor);
		}
		if (kind == TransformKind.None) {
			return null;
		}
		if (entries.GetAccessMode() == AccessMode.Indexed) {
			// The double cast throws InvalidCastException when entries is not a StyleDrawableBase;
			// a null from CreateSpecial falls through to the BlockTransform below.
			ResamplerBase2 special = CreateSpecial((StyleDrawableBase)(object)entries, kind, index, vectorOps);
			if (special != null) {
				return special;
			}
		}
		return new BlockTransform(accessor, vectorOps);
	}

	/// <summary>
	/// Handles only the five mesh-based kinds; any other kind, a non-indexed mode, or missing
	/// defaults or encoder state returns null so the caller can fall back.
	/// </summary>
	private static ResamplerBase2 CreateSpecial(StyleDrawableBase drawable, TransformKind kind, int index, VectorOps vectorOps) {
		DataAccessor accessor = drawable.GetSource().GetAccessor(index);
		if (drawable.GetAccessMode() == AccessMode.Indexed) {
			if (kind == TransformKind.Lifting || kind == TransformKind.BoxBlur || kind == TransformKind.ForwardCodec || kind == TransformKind.BitPlane || kind == TransformKind.ReverseCodec) {
				ValueSource2 defaultValues = drawable.GetDefaultValues();
				EncoderState state = drawable.GetEncoderState(index);
				if (defaultValues == null || state == null) {
					return null;
				}
				ValueSource2 itemInfo = drawable.GetItemInfo(index);
				// Per-item info wins over the drawable's defaults when present.
				MeshIndexHolder holder = new MeshIndexHolder(drawable.GetHost(), itemInfo ?? defaultValues, state.Table, state.Buckets);
				return CreateTransform(kind, accessor, vectorOps, holder);
			}
		}
		return null;
	}

	/// <summary>
	/// Non-indexed handlers always get a ButterflyTransform; indexed ones get whatever
	/// CreateSpecial returns, null included, with no fallback.
	/// </summary>
	public static ResamplerBase2 Create(BaseIdHandler handler, TransformKind kind, int index, VectorOps vectorOps) {
		if (kind == TransformKind.None) {
			return null;
		}
		if (handler.GetAccessMode() == AccessMode.Indexed) {
			return CreateSpecial((DeltaRecordBase)(object)handler, kind, index, vectorOps);
		}
		return new ButterflyTransform(handler.GetSource().GetAccessor(index), vectorOps);
	}

	/// <summary>
	/// Builds a MeshIndexHolder for the five mesh-based kinds from the record's row source when one
	/// exists, otherwise from its header source, and returns null for every other case.
	/// </summary>
	public static ResamplerBase2 CreateSpecial(DeltaRecordBase record, TransformKind kind, int index, VectorOps vectorOps) {
		DataAccessor accessor = record.GetSource().GetAccessor(index);
		if (kind == TransformKind.Lifting || (kind == TransformKind.BoxBlur || kind == TransformKind.ReverseCodec || kind == TransformKind.BitPlane || kind == TransformKind.ForwardCodec)) {
			TriangleMeshTopology header = record.GetHeaderSource();
			EncoderState state = record.GetEncoderState(index);
			// Both header and encoder state must exist even when the row source ends up being used
			// instead of the header.
			if (header == null || state == null) {
				return null;
			}
			BoundaryGraphWalker rowSource = record.GetRowSource(index);
			if (rowSource != null) {
				MeshIndexHolder holder = new MeshIndexHolder(record.GetLayout(), rowSource, state.Table, state.Buckets);
				ResamplerBase2 result = CreateTransform(kind, accessor, vectorOps, holder);
				if (result != null) {
					return result;
				}
			} else {
				MeshIndexHolder holder = new MeshIndexHolder(record.GetLayout(), header, state.Table, state.Buckets);
				ResamplerBase2 result = CreateTransform(kind, accessor, vectorOps, holder);
				if (result != null) {
					return result;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Maps each of the five mesh-based kinds to its class; any other kind gives null.
	/// </summary>
	private static ResamplerBase2 CreateTransform(TransformKind kind, DataAccessor accessor, VectorOps vectorOps, MeshIndexHolder holder) {
		if (kind == TransformKind.Lifting) {
			return new LiftingTransform(accessor, vectorOps, holder);
		}
		if (kind == TransformKind.BoxBlur) {
			return new BoxBlurFilter(accessor, vectorOps, holder);
		}
		if (kind == TransformKind.ReverseCodec) {
			return new SampleCodecReverse(accessor, vectorOps, holder);
		}
		if (kind == TransformKind.BitPlane) {
			return new BitPlaneCoder(accessor, vectorOps, holder);
		}
		if (kind == TransformKind.ForwardCodec) {
			return new SampleCodecForward(accessor, vectorOps, holder);
		}
		return null;
	}
	#endregion Static methods
}

/// <summary>
/// Decorator that clips every write to the clip rectangle and forwards the visible part to the
/// target renderer; Initialize must be called before any write, since the write methods use the
/// target without a null check.
/// </summary>
internal sealed class ClippedPixelSink : FrameRenderer {
	private FrameRenderer target;

	private IntRect clip;

	/// <summary>
	/// Scratch arrays reused by the disabled-target path of WriteIndexedRow; they are replaced with
	/// larger ones when a row's visible tail is longer than they hold.
	/// </summary>
	private byte[] colorBuffer = new byte[2];

	private short[] runBuffer = new short[3];

	/// <summary>
	/// With no target set, the sink reports itself enabled.
	/// </summary>
	public override bool GetEnabled( ) {
		if (this.target != null) {
			return this.target.GetEnabled( );
		}
		return true;
	}

	public override void SetEnabled( bool value ) {
		if (this.target != null) {
			this.target.SetEnabled(value);
		}
	}

	public void Initialize( FrameRenderer targetBitmap, IntRect fillArea ) {
		this.target = targetBitmap;
		this.clip = fillArea;
	}

	/// <summary>
	/// Clamps the span [x, x+width) to the clip's columns; for example, Left 10, Right 20, x 5,
	/// width 30 gives x 10, width 10, and a span entirely outside ends with width &lt;= 0 and is
	/// dropped.
	/// </summary>
	public override void ShadingRec(int x, int y, int width) {
		if (!IsRowInside(y, this.clip)) {
			return;
		}

		int right = x + width;
		if (x < this.clip.Left) {
			x = this.clip.Left;
		}

		if (right > this.clip.Right) {
			right = this.clip.Right;
		}

		width = right - x;
		if (width > 0) {
			this.target.ShadingRec(x, y, width);
		}
	}

	/// <summary>
	/// Rows are position-indexed runs: the run starting at offset p has length runsArray[p] and
	/// color colorArray[p], the next run starts at p+runsArray[p], and a zero length ends the row.
	/// </summary>
	public override void WriteIndexedRow(int x, int y, byte[] colorArray, short[] runsArray) {
		if (!IsRowInside(y, this.clip) || x >= this.clip.Right) {
			return;
		}

		int i;
		short[] array;
		byte[] array2;
		if (this.target.GetEnabled( )) {
			int num = x;
			// num3 is the first column past the row, found by summing run lengths up to the zero
			// terminator.
			int num3 = x + FrameRenderer.SumUntilZero(runsArray);
			if (num3 <= this.clip.Left) {
				return;
			}

			int num4;
			// Splits the run that straddles clip.Left so that a run begins exactly there, then
			// copies both arrays from that offset on, so the row restarts at clip.Left. SplitRun
			// changes the caller's arrays in place.
			if (x < this.clip.Left) {
				num4 = this.clip.Left - num;
				SplitRun(runsArray, colorArray, num4);
				array = new short[runsArray.Length - num4];
				Array.Copy(runsArray, num4, array, 0, runsArray.Length - num4);
				array2 = new byte[colorArray.Length - num4];
				Array.Copy(colorArray, num4, array2, 0, colorArray.Length - num4);
				runsArray = array;
				colorArray = array2;
				num = this.clip.Left;
			}

			// Splits at the clip's right edge and writes a zero length there, which cuts the row
			// short in place.
			if (num3 > this.clip.Right) {
				num3 = this.clip.Right;
				SplitRun(runsArray, colorArray, num3 - num);
				runsArray[num3 - num] = 0;
			}

			this.target.WriteIndexedRow(num, y, colorArray, runsArray);
		}
		else {
			// When the target is disabled, a first run longer than one pixel is only accepted if
			// runsArray[1] is zero; its span is clamped like ShadingRec and sent as a single run
			// through runBuffer.
			if (runsArray[0] > 1) {
				if (runsArray[1] != 0) {
					throw new NotImplementedException();
				}

				int val = x;
				int val2 = x + runsArray[0];
				val = Math.Max(val, this.clip.Left);
				val2 = Math.Min(val2, this.clip.Right);
				if (val < val2) {
					this.runBuffer[0] = (short) (val2 - val);
					this.runBuffer[1] = 0;
					this.target.WriteIndexedRow(val, y, colorArray, this.runBuffer);
				}

				return;
			}

			// Otherwise every run must be exactly one pixel long. Pixels outside the clip columns
			// have their color set to 0 in the caller's array, and flag3 stays true only when no
			// pixel is visible.
			int num12 = 0;
			bool flag3 = true;
			int num13 = x;
			while (runsArray[num12] != 0) {
				if (runsArray[num12] != 1) {
					throw new NotImplementedException();
				}

				if (num13 >= this.clip.Left && num13 < this.clip.Right) {
					flag3 = false;
				}
				else {
					colorArray[num12] = 0;
				}

				num12++;
				num13++;
			}

			// A row with no visible pixel is not forwarded at all.
			if (!flag3) {
				if (x < this.clip.Left) {
					i = this.clip.Left - x;
					// i starts at the first visible offset; for example, x 4 and Left 10 give i 6,
					// and entries 6, 7, … are copied to positions 0, 1, … of the buffers.
					if (this.runBuffer.Length < runsArray.Length - i) {
						this.runBuffer = new short[runsArray.Length - i];
						this.colorBuffer = new byte[runsArray.Length - i];
					}
					while (runsArray[i] != 0) {
						// Copies the visible tail into colorBuffer and runBuffer, which are grown
						// above when the tail is longer than they hold.
						this.colorBuffer[i - this.clip.Left + x] = colorArray[i];
						this.runBuffer[i - this.clip.Left + x] = runsArray[i];
						i++;
					}

					// Ends the copied row with a zero run length, as the target expects.
					this.runBuffer[i - this.clip.Left + x] = 0;
					this.target.WriteIndexedRow(this.clip.Left, y, this.colorBuffer, this.runBuffer);
				}
				else {
					this.target.WriteIndexedRow(x, y, colorArray, runsArray);
				}
			}
		}
	}

	/// <summary>
	/// Vertical counterpart of ShadingRec: x must lie in the clip's columns and [y, y+width) is
	/// clamped to Top..Bottom.
	/// </summary>
	public override void WriteSingle(int x, int y, int width, byte thickness) {
		if (!IsColumnInside(x, this.clip)) {
			return;
		}

		int num = y;
		int num2 = y + width;
		if (num < this.clip.Top) {
			num = this.clip.Top;
		}

		if (num2 > this.clip.Bottom) {
			num2 = this.clip.Bottom;
		}

		if (num < num2) {
			this.target.WriteSingle(x, num, num2 - num, thickness);
		}
	}

	/// <summary>
	/// Forwards the bounds held by area after Intersect, and only when Intersect returns true.
	/// </summary>
	public override void WriteRepeated(int x, int y, int width, int height) {
		IntRect area = default(IntRect);
		area.SetBounds(x, y, x + width, y + height);
		if (area.Intersect(this.clip)) {
			this.target.WriteRepeated(area.Left, area.Top, area.GetWidth(), area.GetHeight());
		}
	}

	/// <summary>
	/// Walks the runs until the one containing offset count, then splits it in two. For example,
	/// runs[0]=5, runs[5]=3 split at 2 becomes runs[0]=2, runs[2]=3, with colors[2] copied from
	/// colors[0]. An offset on a run boundary leaves the arrays unchanged.
	/// </summary>
	private static void SplitRun( short[] runs, byte[] colors, int count ) {
		int runIndex = 0;
		int colorIndex = 0;
		while (count > 0) {
			int length = runs[colorIndex];
			if (count < length) {
				colors[colorIndex + count] = colors[colorIndex];
				runs[runIndex] = (short) count;
				runs[runIndex + count] = (short) (length - count);
				return;
			}
			runIndex += length;
			colorIndex += length;
			count -= length;
		}
	}

	/// <summary>
	/// The unsigned compare checks both bounds at once: with Top 10 and height 5, y 9 gives -1,
	/// which wraps to a huge value and fails, y 14 gives 4 and passes, and y 15 fails, so Bottom is
	/// exclusive.
	/// </summary>
	private static bool IsRowInside( int position, IntRect area ) {
		return (uint) (position - area.Top) < (uint) area.GetHeight();
	}

	private static bool IsColumnInside( int position, IntRect area ) {
		return (uint) (position - area.Left) < (uint) area.GetWidth();
	}
}

[Serializable]
internal sealed class SerializedHolder2 : ContentBase {
	private ShapeBuilder shape;

	public SerializedHolder2(ShapeBuilder shape) {
		this.shape = shape;
	}

	public override object GetContent( ) {
		return this.shape;
	}

	public override ValueKind8 GetMetadata( ) {
		return ValueKind8.Shape;
	}
}

/// <summary>
/// Resizes with a 7×7 Lanczos-3 kernel. Source rows arrive band by band through Process, and each
/// output row is sampled once the three source rows below it are buffered. Finished tiles are
/// passed to the inner loader.
/// </summary>
internal sealed class Lanczos3Resampler : ResizeLoader
{
    private readonly int destinationWidth;
    private readonly int destinationHeight;
    private readonly double[,] filter;
    private KernelBufferBase pixelsForDrawing;

    public Lanczos3Resampler(int sourceWidth, int sourceHeight, int dstWidth, int dstHeight, IPartialArgb32PixelLoader loader)
        : base(sourceWidth, sourceHeight, dstWidth, dstHeight, loader)
    {
        // These fields hold the source width and height passed in, and the kernel buffers are
        // sized from them.
        this.destinationWidth = sourceWidth;
        this.destinationHeight = sourceHeight;
        this.filter = instantiatePolynomialsDecompositLanczos(GetScaleX(), GetScaleY());
    }

    public override void Process(Rectangle target, int[] pixels, Point start, Point end)
    {
		// When one call delivers the whole source image, the pixel array itself becomes the buffer
		// and every row is transformed directly.
		if (target.Width == this.destinationWidth && target.Height == this.destinationHeight && target.Left == 0 && target.Top == 0)
		{
			MemoryKernelBuffer pixelsForDrawingByMemory = new MemoryKernelBuffer(this.destinationWidth, this.destinationHeight, this.filter);
			pixelsForDrawingByMemory.Attach(pixels);
			for (int i = 0; i < target.Height; i++)
			{
				this.transformPartialPixelValues(pixelsForDrawingByMemory, i);
			}
		}
		else
		{
			if (this.pixelsForDrawing == null)
			{
				// Seven rows is the kernel's height, three above and three below the centre row
				// plus the row itself.
				int num = 7 * this.destinationWidth;
				this.pixelsForDrawing = new MemoryKernelBuffer(this.destinationWidth, this.destinationHeight, this.filter);
				bool flag2;
				try
				{
					this.pixelsForDrawing.Allocate(num);
					flag2 = true;
				}
				catch (OutOfMemoryException)
				{
					flag2 = false;
				}
				// If the in-memory ring cannot be allocated, the same ring is kept in a stream
				// from Cache instead.
				if (!flag2)
				{
					this.pixelsForDrawing = new StreamKernelBuffer(this.destinationWidth, this.destinationHeight, this.filter);
					this.pixelsForDrawing.Allocate(num);
				}
			}
			for (int j = 0; j < target.Height; j++)
			{
				this.pixelsForDrawing.FillRow(pixels, j * target.Width, target.Width, target.Top + j);
				// A row is complete only when the band reaches the right edge; narrower bands keep
				// filling the same ring row across several calls.
				if (target.Right % this.destinationWidth == 0)
				{
					if (target.Bottom == this.destinationHeight && j == target.Height - 1)
					{
						// On the last source row, the final four rows (y-3 through y) are flushed,
						// since no later rows will arrive to trigger them.
						for (int k = 0; k <= 3; k++)
						{
							this.transformPartialPixelValues(this.pixelsForDrawing, target.Top + j + k - 3);
						}
					}
					else
					{
						// Transforms the row three above the one just filled, because that row's
						// kernel needs source rows up to the current one; negative rows at the top
						// are skipped by the callee.
						this.transformPartialPixelValues(this.pixelsForDrawing, target.Top + j - 3);
					}
				}
			}
		}
	}

    /// <summary>
    /// Disposes only the ring buffer created in Process; the buffer wrapping a caller's array in
    /// the whole-image path is never stored.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.pixelsForDrawing != null)
        {
            this.pixelsForDrawing.Dispose();
        }
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Builds the kernel weights as the product of a horizontal and a vertical Lanczos-3 window,
    /// with sample offsets -3..3 scaled by the given ratios.
    /// </summary>
    private static double[,] instantiatePolynomialsDecompositLanczos(double widthRatio, double heigthRatio)
    {
      int num;
      int num2;
      double[,] array = new double[7, 7];
      for (num = -3; num <= 3; num++)
      {
        double num3 = num * heigthRatio;
        // This is 3·sin(πt)·sin(πt/3)/(π²t²), where 9.8696… is π². At t=0 it is 0/0, which gives
        // NaN and is replaced by the limit 1. For example, t=0.5 gives 3·1·0.5/(π²·0.25) ≈ 0.608.
        double num5 = 3.0 * Math.Sin(num3 * 3.1415926535897931) * Math.Sin(num3 * 3.1415926535897931 / 3.0) / (9.8696044010893586 * num3 * num3);
        if (double.IsNaN(num5))
        {
          num5 = 1.0;
        }
        for (num2 = -3; num2 <= 3; num2++)
        {
          double num4 = num2 * widthRatio;
          double num6 = 3.0 * Math.Sin(num4 * 3.1415926535897931) * Math.Sin(num4 * 3.1415926535897931 / 3.0) / (9.8696044010893586 * num4 * num4);
          if (double.IsNaN(num6))
          {
            num6 = 1.0;
          }
          double num7 = num6 * num5;
          // Stored as [dx+3, dy+3], so SampleAt indexes it with the offset from the centre pixel.
          array[num2 + 3, num + 3] = num7;
        }
      }
      return array;
    }

    /// <summary>
    /// Produces one output row: the region returned by MapToSourceRectangle is walked in tiles,
    /// each pixel is mapped back into the source by the inverse scales and sampled, and each tile
    /// goes to the inner loader.
    /// </summary>
    private void transformPartialPixelValues(KernelBufferBase pixelsForDrawing, int yPos)
    {
        if (yPos < 0)
        {
            return;
        }

        Rectangle srcRegionForInvert = this.MapToSourceRectangle(new Rectangle(0, yPos, this.destinationWidth, 1));
        if (srcRegionForInvert.Width <= 0)
        {
            return;
        }

        if (srcRegionForInvert.Height <= 0)
        {
            return;
        }
        int left = srcRegionForInvert.Left;
        int top = srcRegionForInvert.Top;
        // The block's bounds set the tile size; tiles at the region's right or bottom edge are
        // trimmed to fit.
        ClipRegion5 pixelBlock = PixelBufferFactory.CreateBuffer(srcRegionForInvert);
        int stride = pixelBlock.GetBounds().Width;
        int val = 0;
        int num = srcRegionForInvert.Width * srcRegionForInvert.Height;
        int width = pixelBlock.GetBounds().Width;
        int height = pixelBlock.GetBounds().Height;
        int num2 = 0;
        int num3 = 0;
        double mappingHorVerRatio = GetInverseScaleX();
        double scaleCoefficient = GetInverseScaleY();
        IPartialArgb32PixelLoader partialArgb32PixelLoader = GetInnerLoader();
        // Runs until the count of emitted pixels reaches the region's area.
        while (val < num)
        {
            int num4 = left + num2 + width;
            if (num4 > srcRegionForInvert.Right)
            {
                width -= num4 - srcRegionForInvert.Right;
            }

            int num5 = top + num3 + height;
            if (num5 > srcRegionForInvert.Bottom)
            {
                height -= num5 - srcRegionForInvert.Bottom;
            }

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The pixel centre is scaled back and truncated; for example, inverse scale
                    // 2.0 and output x 3 give (int)(2·3.5) = 7.
                    int origPosX = (int)(mappingHorVerRatio * ((double)(j + left + num2) + 0.5));
                    int origPosY = (int)(scaleCoefficient * ((double)(i + top + num3) + 0.5));
                    pixelBlock.GetIndices()[j + i * stride] = pixelsForDrawing.SampleAt(origPosX, origPosY);
                }
            }

            Rectangle target = new Rectangle(left + num2, top + num3, width, height);
            partialArgb32PixelLoader.Process(target, pixelBlock.GetIndices(), target.Location, new Point(target.Right, target.Bottom));
            val += width * height;
            // A block taller than one row moves down by its height; a single-row block moves right
            // and wraps to the next row at the region's width, where the tile width is restored.
            if (height > 1)
            {
                num3 += height;
                continue;
            }

            num2 += width;
            if (num2 >= srcRegionForInvert.Width)
            {
                num2 = 0;
                num3++;
                width = pixelBlock.GetBounds().Width;
            }
        }
    }

    /// <summary>
    /// Seven-row ring of source pixels, filled row by row and sampled with the shared kernel.
    /// </summary>
    private abstract class KernelBufferBase : DisposableObject
    {
        protected readonly double[,] Kernel;

      protected readonly int Width;

      protected readonly int Height;

        protected KernelBufferBase(int sourceWidth, int sourceHeigth, double[,] filter)
        {
            this.Kernel = filter;
            this.Width = sourceWidth;
            this.Height = sourceHeigth;
        }

        public abstract void Allocate(int pixelInMemoryCount);

        public abstract void FillRow(int[] data, int pos, int width, int y);

        public abstract int SampleAt(int x, int y);
    }

    private sealed class MemoryKernelBuffer : KernelBufferBase
    {
        private int[] pixelArray;
        private int dataPosition;
        private int leftPointOfDrawnPart;

        public MemoryKernelBuffer(int sourceWidth, int sourceHeigth, double[,] filter)
            : base(sourceWidth, sourceHeigth, filter)
        {
        }

        /// <summary>
        /// Treats a whole image as the buffer: the last filled row is the bottom one and the write
        /// position is the array's end, so SampleAt finds any row by counting back from there.
        /// </summary>
        public void Attach(int[] data)
        {
            this.pixelArray = data;
            this.leftPointOfDrawnPart = data.Length / this.Width - 1;
            this.dataPosition = this.pixelArray.Length;
        }

        public override void Allocate(int pixelInMemoryCount)
        {
            this.pixelArray = new int[pixelInMemoryCount];
        }

        /// <summary>
        /// Appends one row, or part of one, at the write position, wrapping to 0 when the ring is
        /// full, and records y as the newest row.
        /// </summary>
        public override void FillRow(int[] data, int pos, int width, int y)
        {
			if (dataPosition == pixelArray.Length)
			{
				dataPosition = 0;
			}
			int num = 0;
			while (num < width)
			{
				pixelArray[dataPosition++] = data[pos++];
				num++;
			}
			leftPointOfDrawnPart = y;
        }

        /// <summary>
        /// Returns the kernel-weighted average around (x, y), with the window clamped to the image,
        /// so edge pixels use fewer taps.
        /// </summary>
        public override int SampleAt(int x, int y)
        {
           int num = Math.Max(0, x - 3);
          int num2 = Math.Min(this.Width - 1, x + 3);
          int num3 = Math.Max(0, y - 3);
          int num4 = Math.Min(this.Height - 1, y + 3);
          // This is the end of row num4's slot. The loop subtracts one row width before reading,
          // so for example, width 10, newest row y in the slot ending at 20, and num4 = y-1 read
          // from offset 0.
          int num5 = this.dataPosition - (this.leftPointOfDrawnPart - num4) * this.Width;
          double num6 = 0.0;
          double num7 = 0.0;
          double num8 = 0.0;
          double num9 = 0.0;
          double num10 = 0.0;
          for (int i = num4; i >= num3; i--)
          {
            num5 -= this.Width;
            // Stepping above the first slot wraps to the ring's last slot.
            if (num5 < 0)
            {
              num5 = this.pixelArray.Length - this.Width;
            }
            for (int j = num; j <= num2; j++)
            {
              double num11 = this.Kernel[j - x + 3, i - y + 3];
              int num12 = this.pixelArray[j + num5];
              byte b = (byte)(num12 >> 24);
              byte b2 = (byte)(num12 >> 16);
              byte b3 = (byte)(num12 >> 8);
              byte b4 = (byte)num12;
              num6 += num11 * (double)b;
              num7 += num11 * (double)b2;
              num8 += num11 * (double)b3;
              num9 += num11 * (double)b4;
              num10 += num11;
            }
          }
          // Dividing by the summed weights renormalizes when the window is clipped; the +0.5
          // rounds, and the clamps that follow absorb the negative lobes, which can push a channel
          // below 0 or above 255.
          int num13 = (int)(num7 / num10 + 0.5);
          int num14 = (int)(num8 / num10 + 0.5);
          int num15 = (int)(num9 / num10 + 0.5);
          int num16 = (int)(num6 / num10 + 0.5);
          if (num13 < 0)
          {
            num13 = 0;
          }
          if (num14 < 0)
          {
            num14 = 0;
          }
          if (num15 < 0)
          {
            num15 = 0;
          }
          if (num16 < 0)
          {
            num16 = 0;
          }
          if (num13 > 255)
          {
            num13 = 255;
          }
          if (num14 > 255)
          {
            num14 = 255;
          }
          if (num15 > 255)
          {
            num15 = 255;
          }
          if (num16 > 255)
          {
            num16 = 255;
          }
          // Repacks as alpha, red, green, blue in the top-to-bottom byte order the pixel was read
          // in.
          return num16 << 24 | num13 << 16 | num14 << 8 | num15;
        }
    }

    /// <summary>
    /// Same ring and sampling as MemoryKernelBuffer, but pixels live in a stream as 4 bytes each.
    /// </summary>
    private sealed class StreamKernelBuffer : KernelBufferBase
    {
        private StreamContainer my_file;
        private int dataPosition;
        private int lastDrawnLine;

        public StreamKernelBuffer(int sourceWidth, int sourceHeigth, double[,] filter)
            : base(sourceWidth, sourceHeigth, filter)
        {
        }

        public override void Allocate(int pixelInMemoryCount)
        {
            // The stream is sized in bytes, four per pixel.
            this.my_file = Cache.CreateStream(pixelInMemoryCount * 4);
        }

        public override void FillRow(int[] data, int pos, int width, int y)
        {
            // dataPosition counts pixels, so the byte length is divided by 4.
            if (this.dataPosition == this.my_file.Length / 4)
            {
                this.dataPosition = 0;
            }
            this.my_file.Seek((long)this.dataPosition * 4, SeekOrigin.Begin);
            byte[] buffer = new byte[4];
            for (int i = 0; i < width; i++)
            {
                int num = data[pos++];
                // Stored high byte first, so SampleAt can read the channels back in the same
                // order.
                buffer[0] = (byte)(num >> 24);
                buffer[1] = (byte)(num >> 16);
                buffer[2] = (byte)(num >> 8);
                buffer[3] = (byte)num;
                this.my_file.Write(buffer);
                this.dataPosition++;
            }
            this.lastDrawnLine = y;
        }

        public override int SampleAt(int x, int y)
        {
           int num = Math.Max(0, x - 3);
          int num2 = Math.Min(this.Width - 1, x + 3);
          int num3 = Math.Max(0, y - 3);
          int num4 = Math.Min(this.Height - 1, y + 3);
          long num5 = this.dataPosition - (this.lastDrawnLine - num4) * this.Width;
          double num6 = 0.0;
          double num7 = 0.0;
          double num8 = 0.0;
          double num9 = 0.0;
          double num10 = 0.0;
          for (int i = num4; i >= num3; i--)
          {
            num5 -= this.Width;
            if (num5 < 0L)
            {
              // Length is in bytes while num5 counts pixels, so it is divided by 4.
              num5 = this.my_file.Length / 4 - this.Width;
            }
            // Seeks to the first column of the clamped window in that row; the window's pixels are
            // then read in order.
            this.my_file.Seek((num5 + num) * 4L, SeekOrigin.Begin);
            byte[] buffer = new byte[4];
            for (int j = num; j <= num2; j++)
            {
              double num11 = this.Kernel[j - x + 3, i - y + 3];
              this.my_file.Read(buffer);
              byte b = buffer[0];
              byte b2 = buffer[1];
              byte b3 = buffer[2];
              byte b4 = buffer[3];
              num6 += num11 * (double)b;
              num7 += num11 * (double)b2;
              num8 += num11 * (double)b3;
              num9 += num11 * (double)b4;
              num10 += num11;
            }
          }
          int num12 = (int)(num7 / num10 + 0.5);
          int num13 = (int)(num8 / num10 + 0.5);
          int num14 = (int)(num9 / num10 + 0.5);
          int num15 = (int)(num6 / num10 + 0.5);
          if (num12 < 0)
          {
            num12 = 0;
          }
          if (num13 < 0)
          {
            num13 = 0;
          }
          if (num14 < 0)
          {
            num14 = 0;
          }
          if (num15 < 0)
          {
            num15 = 0;
          }
          if (num12 > 255)
          {
            num12 = 255;
          }
          if (num13 > 255)
          {
            num13 = 255;
          }
          if (num14 > 255)
          {
            num14 = 255;
          }
          if (num15 > 255)
          {
            num15 = 255;
          }
          return num15 << 24 | num12 << 16 | num13 << 8 | num14;
        }

        /// <summary>
        /// The stream is disposed without a null check, so Allocate must have run.
        /// </summary>
        protected override void ReleaseManagedResources()
        {
            this.my_file.Dispose();
            base.ReleaseManagedResources();
        }
    }
}

/// <summary>
/// Helpers that turn a canvas region into bytes, either by pixel conversion or through an exporter.
/// </summary>
internal static class RasterExporter
{
	/// <summary>
	/// Reads the region's packed pixels, expands them to three-byte red, green, blue entries, and
	/// converts those to colorFormat.
	/// </summary>
	public static byte[] Encode(RasterCanvas canvas, Rectangle objectsBounds, ColorValue colorFormat)
	{
		int[] pixels = canvas.ReadPixels(objectsBounds);
		byte[] argbReferencePixel = ToRgbBytes(pixels);
		return ConvertPixels(canvas, objectsBounds, colorFormat, argbReferencePixel);
	}

	/// <summary>
	/// The exporter writes into a MemoryStream while the owner's layout is detached; the stream is
	/// always disposed.
	/// </summary>
	public static byte[] RenderToBytes(RasterCanvas canvas, IExporter exporter, ImageBase options, Rectangle objectsBounds)
	{
		ExportContext renderedImage = new ExportContext();
		renderedImage.Source = exporter;
		renderedImage.Image = canvas;
		renderedImage.Options = options;
		renderedImage.Bounds = objectsBounds;
		renderedImage.Output = new System.IO.MemoryStream();
		try
		{
			RunWithoutLayout(renderedImage.Image, new ProcessCallback(renderedImage.Run));
			// ToArray runs before the finally block disposes the stream.
			return renderedImage.Output.ToArray();
		}
		finally
		{
			if (renderedImage.Output != null)
			{
				renderedImage.Output.Dispose();
			}
		}
	}

	/// <summary>
	/// Detaches the layout only when the canvas owner is an ISceneNode; any other owner, or none,
	/// runs the callback as is.
	/// </summary>
	private static void RunWithoutLayout(RasterCanvas canvas, ProcessCallback graphicsInvoker)
	{
		ISceneNode owner = (object)canvas.GetOwner() as ISceneNode;
		if (owner != null)
		{
			RunWithoutLayout(owner, graphicsInvoker);
			return;
		}
		graphicsInvoker.Invoke();
	}

	private static void RunWithoutLayout(ISceneNode node, ProcessCallback graphicsInvoker)
	{
		EntityHandler2 layout = node.GetLayout();
		if (layout != null)
		{
			// Layout is restored afterwards, even if the callback throws.
			node.SetLayout(null);
		}
		try
		{
			graphicsInvoker.Invoke();
		}
		finally
		{
			if (layout != null)
			{
				node.SetLayout(layout);
			}
		}
	}

	/// <summary>
	/// Uses the byte count of the BGR triple format as the stride and fills the first three bytes
	/// per pixel with bits 16–23, 8–15 and 0–7; the top byte of each int is dropped.
	/// </summary>
	private static byte[] ToRgbBytes(int[] p)
	{
		int bytesPerPixel = BytesPerPixel(ColorValue.GetBgrTriple());
		byte[] reference = new byte[p.Length * bytesPerPixel];
		for (int i = 0; i < p.Length; i++)
		{
			int num = i * bytesPerPixel;
			int num2 = p[i];
			reference[num] = (byte)(num2 >> 16);
			reference[num + 1] = (byte)(num2 >> 8);
			reference[num + 2] = (byte)num2;
		}
		return reference;
	}

	private static byte[] ConvertPixels(RasterCanvas canvas, Rectangle objectsBounds, ColorValue colorFormat, byte[] argbReferencePixel)
	{
		// Output holds width × height pixels at the target format's byte size, with rows packed
		// with no padding.
		byte[] array = new byte[objectsBounds.Width * objectsBounds.Height * BytesPerPixel(colorFormat)];
		CreateWriter(canvas, objectsBounds, colorFormat).WriteRegion(objectsBounds, argbReferencePixel, 0, array, 0);
		return array;
	}

	/// <summary>
	/// Source rows use the BGR triple stride and destination rows the target stride, with no
	/// palette on either side and the canvas's user data passed through.
	/// </summary>
	private static PixelRowWriter CreateWriter(RasterCanvas canvas, Rectangle objectsBounds, ColorValue colorFormat)
	{
		int width = objectsBounds.Width;
		int height = objectsBounds.Height;
		int stride = objectsBounds.Width * BytesPerPixel(ColorValue.GetBgrTriple());
		return ConverterRegistry.CreateConverter(width, height, stride, (IColorPalette)null, ColorValue.GetBgrTriple(), objectsBounds, (IColorPalette)null, colorFormat, objectsBounds.Width * BytesPerPixel(colorFormat), ColorConverter3.Default, null, null, 0, canvas.GetUserData());
	}

	/// <summary>
	/// Bits per pixel divided by 8; for example, 24 bits give 3 and 32 bits give 4.
	/// </summary>
	private static int BytesPerPixel(ColorValue f)
	{
		return f.GetComponentSum() / 8;
	}

	/// <summary>
	/// Carries the export arguments so that Run can be passed as a parameterless callback.
	/// </summary>
	private sealed class ExportContext {
		public IExporter Source;

		public RasterCanvas Image;

		public ImageBase Options;

		public Rectangle Bounds;

		public System.IO.MemoryStream Output;

		internal void Run( ) {
			// The cast throws InvalidCastException when the canvas is not a CadRasterImage2.
			Source.Export((CadRasterImage2) Image, Output, Options, Bounds);
		}
	}
}
