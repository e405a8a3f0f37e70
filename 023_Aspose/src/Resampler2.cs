/*
 * Rotates a rectangular block of 64-bit values by an angle in degrees about the image centre,
 * using nearest-neighbour sampling. Create fixes the output size, either the source size or the
 * bounding box of the rotated source. ReadLongValues uses the forward rotator to bound the output
 * area the block can reach. Then, row by row in parallel, it maps each output pixel back through
 * the inverse rotator and passes the source value found there to a RowCallback; when IsDisposed()
 * returns null, that callback is WriteValue, which stores eight bytes per value in the fallback
 * buffer.
 */
using System;
using System.Threading.Tasks;

internal sealed partial class Resampler2 : LazyDataSource
  {
    /// <summary>
    /// The forward rotator maps source to target and is used only to bound the reachable target
    /// area; the inverse rotator maps each target pixel back to a source pixel for sampling.
    /// </summary>
    private readonly Resampler2.RotatorBase forwardRotator;
    private readonly Resampler2.RotatorBase inverseRotator;

    private Resampler2(DataSource2 sourceSize, DataSource2 targetSize, double angle, long offset)
      : base(targetSize, offset)
    {
      double radians = angle * 3.141592653589793 / 180.0;
      this.forwardRotator = new Resampler2.ForwardRotator(sourceSize, targetSize, radians);
      this.inverseRotator = new Resampler2.InverseRotator(sourceSize, targetSize, radians);
    }

    public static Resampler2 Create(int width, int height, float angle, bool expand, long offset)
    {
      DataSource2 sourceSize = new DataSource2(width, height);
      // With expand, the output grows to hold the whole rotated image; without it, the output
      // keeps the source size and rotated corners fall outside it and are clipped.
      if (expand)
      {
        DataSource2 targetSize = Resampler2.ComputeRotatedSize(width, height, Resampler2.NormalizeAngle(angle));
        return new Resampler2(sourceSize, targetSize, angle, offset);
      }
      else
        return new Resampler2(sourceSize, sourceSize, angle, offset);
    }

    public static float NormalizeAngle(float angle)
    {
      // Adds or subtracts 360 until the angle lies in [0, 360): -30 becomes 330 and 725 becomes 5.
      if (angle < 0f)
      {
        for (; angle < 0f; angle += 360f)
          ;
        return angle;
      }
      for (; angle >= 360f; angle -= 360f)
        ;
      return angle;
    }

    public override void Render(IntRect source, int[] values, PackedPoint sourceLocation, PackedPoint targetLocation)
    {
      throw new NotSupportedException();
    }

    public override void ReadLongValues(IntRect source, long[] values, PackedPoint sourceLocation, PackedPoint targetLocation)
    {
      Resampler2.RowWorker worker = new Resampler2.RowWorker();
      worker.owner = this;
      worker.source = source;
      worker.sourceData = values;
      // These are the start of each source row in values, which holds the source rectangle row by
      // row.
      worker.rowOffsets = Resampler2.BuildRowOffsets(worker.source.GetWidth(), worker.source.GetHeight());
      // When IsDisposed() returns non-null, output goes to d instead of to WriteValue.
      if (this.IsDisposed() != null)
        worker.callback = new Resampler2.RowCallback(this.d);
      else
        worker.callback = new Resampler2.RowCallback(this.WriteValue);
      // This is the output area the source block can reach, clipped to the output size from
      // GetDescriptor, so pixels outside it are never visited.
      IntRect target = IntRect.Intersect(new IntRect(PackedPoint.GetEmpty(), this.GetDescriptor()), this.forwardRotator.TransformRect(worker.source));
      worker.minY = worker.source.Top();
      worker.minX = worker.source.Left();
      worker.startRow = target.Left();
      worker.endRow = target.Right();
      // Bottom is exclusive. Rows run concurrently, so the callback can be called from several
      // threads at once.
      Parallel.For(target.Top(), target.Bottom(), new Action<int>(worker.ProcessRow));
    }

    private static float ReduceAngle(float angle)
    {
      // Folds an angle in [0, 360) into [0, 90] with the same bounding box: 300 gives 60, 120
      // gives 60, and 200 gives 160 and then 20.
      float reduced = angle <= 180f ? angle : 360f - angle;
      if (reduced > 90f)
        reduced = 180f - reduced;
      return reduced;
    }

    private static DataSource2 ComputeRotatedSize(int width, int height, float angle)
    {
      angle = (float) (Resampler2.ReduceAngle(angle) * 3.141592653589793 / 180.0);
      // The bounding box of a rotated w by h rectangle has width w·cos + h·sin and height w·sin +
      // h·cos. A 100 by 50 image at 90 degrees gives 50 by 100; at 45 degrees, both sides round to
      // 106.
      int rotatedHeight = (int) System.Math.Round(System.Math.Abs((double) width * System.Math.Sin((double) angle) + (double) height * System.Math.Cos((double) angle)));
      return new DataSource2((int) System.Math.Round(System.Math.Abs((double) width * System.Math.Cos((double) angle) + (double) height * System.Math.Sin((double) angle))), rotatedHeight);
    }

    private static int[] BuildRowOffsets(int width, int height)
    {
      int[] offsets = new int[height];
      int offset = 0;
      for (int row = 0; row < offsets.Length; ++row)
      {
        offsets[row] = offset;
        offset += width;
      }
      return offsets;
    }

    private void WriteValue(int x, int y, long value)
    {
      DataSource2 size = this.GetDescriptor();
      // This is a row-major index into the output, and each value takes eight bytes, hence the
      // shift by 3. In a 10-wide output, (3, 2) is index 23 at byte 184.
      int index = y * size.GetWidth() + x;
      // The lock keeps the offset call and the write of BitConverter's eight bytes together while
      // parallel rows write.
      lock (this.GetFallbackBuffer2())
      {
        this.GetFallbackBuffer2().sziFd((long) index << 3, SeekMode.Begin);
        this.GetFallbackBuffer2().sziFd(BitConverter.GetBytes(value), 0, 8);
      }
    }

    private sealed class ForwardRotator : Resampler2.RotatorBase
    {
      private readonly double sin;
      private readonly double cos;

      public ForwardRotator(DataSource2 sourceSize, DataSource2 targetSize, double angle)
        : base(sourceSize, targetSize)
      {
        this.sin = Math.Sin(angle);
        this.cos = Math.Cos(angle);
      }

      public override void MapPoint(int x, int y, out int mappedX, out int mappedY)
      {
        // Rotates about the source centre, then moves that centre onto the target centre, rounding
        // to the nearest pixel.
        double dx = (double) x - this.sourceCenterX;
        double dy = (double) y - this.sourceCenterY;
        mappedX = (int) System.Math.Round(this.cos * dx - this.sin * dy + this.targetCenterX);
        mappedY = (int) System.Math.Round(this.sin * dx + this.cos * dy + this.targetCenterY);
      }
    }

    private sealed class RowWorker
    {
      public int startRow;
      public Resampler2 owner;
      public IntRect source;
      public Resampler2.RowCallback callback;
      public long[] sourceData;
      public int[] rowOffsets;
      public int minY;
      public int minX;
      public int endRow;

      internal void ProcessRow(int y)
      {
        for (int x = this.startRow; x < this.endRow; ++x)
        {
          int sourceX;
          int sourceY;
          this.owner.inverseRotator.MapPoint(x, y, out sourceX, out sourceY);
          // Target pixels whose source point falls outside the block are not written.
          if (this.source.Contains(sourceX, sourceY))
          {
            // Indexes relative to the block's top-left corner: with Left 10, Top 20 and width 5,
            // point (12, 21) reads offsets[1] + 2 = 7.
            this.callback(x, y, this.sourceData[this.rowOffsets[sourceY - this.minY] + sourceX - this.minX]);
          }
        }
      }
    }

    private sealed class InverseRotator : Resampler2.RotatorBase
    {
      private readonly double sin;
      private readonly double cos;

      public InverseRotator(DataSource2 sourceSize, DataSource2 targetSize, double angle)
        : base(sourceSize, targetSize)
      {
        this.sin = Math.Sin(-angle);
        this.cos = Math.Cos(-angle);
      }

      public override void MapPoint(int x, int y, out int mappedX, out int mappedY)
      {
        // The half-pixel shifts rotate pixel centres rather than corners. At 180 degrees on a
        // width of 4, x = 0 gives dx = -1.5 and maps to 1.5 + 2 - 0.5 = 3, the mirrored column;
        // without the shifts it would map to 4, outside the image.
        double dx = (double) x - this.targetCenterX + 0.5;
        double dy = (double) y - this.targetCenterY + 0.5;
        mappedX = (int) System.Math.Round(this.cos * dx - this.sin * dy + this.sourceCenterX - 0.5);
        mappedY = (int) System.Math.Round(this.sin * dx + this.cos * dy + this.sourceCenterY - 0.5);
      }
    }

    private abstract class RotatorBase
    {
      protected readonly double sourceCenterX;
      protected readonly double sourceCenterY;
      protected readonly double targetCenterX;
      protected readonly double targetCenterY;

      public abstract void MapPoint(int x, int y, out int mappedX, out int mappedY);

      /// <summary>
      /// Each centre is half of its dimension, from GetWidth() across and v() down; a width of 5
      /// gives 2.5.
      /// </summary>
      protected RotatorBase(DataSource2 sourceSize, DataSource2 targetSize)
      {
        this.sourceCenterX = (double) sourceSize.GetWidth() / 2.0;
        this.sourceCenterY = (double) sourceSize.v() / 2.0;
        this.targetCenterX = (double) targetSize.GetWidth() / 2.0;
        this.targetCenterY = (double) targetSize.v() / 2.0;
      }

      /// <summary>
      /// Maps the four corners and returns their axis-aligned bounding box, whose width and height
      /// are max minus min of the mapped coordinates.
      /// </summary>
      public IntRect TransformRect(IntRect rect)
      {
        int[] xs = new int[4];
        int[] ys = new int[4];
        this.MapPoint(rect.Left(), rect.Top(), out int x, out int y);
        xs[0] = x;
        ys[0] = y;
        this.MapPoint(rect.Right(), rect.Top(), out x, out y);
        xs[1] = x;
        ys[1] = y;
        this.MapPoint(rect.Right(), rect.Bottom(), out x, out y);
        xs[2] = x;
        ys[2] = y;
        this.MapPoint(rect.Left(), rect.Bottom(), out x, out y);
        xs[3] = x;
        ys[3] = y;
        int minX = int.MaxValue;
        int minY = int.MaxValue;
        int maxX = int.MinValue;
        int maxY = int.MinValue;
        for (int index = 0; index < 4; ++index)
        {
          if (minX > xs[index])
            minX = xs[index];
          if (minY > ys[index])
            minY = ys[index];
          if (maxX < xs[index])
            maxX = xs[index];
          if (maxY < ys[index])
            maxY = ys[index];
        }
        return new IntRect(minX, minY, maxX - minX, maxY - minY);
      }
    }

    private delegate void RowCallback(int x, int y, long value);
  }
