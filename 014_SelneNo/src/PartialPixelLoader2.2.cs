/*
 * Forwards partial ARGB pixel blocks to a cached pixel source sized to targetSize. Each block is
 * moved from source coordinates into a destination rectangle at topLeft and clipped there. Dispose
 * releases that cache.
 */
using System;
using SelneNo;

internal sealed class PartialPixelLoader2 : IPartialArgb32PixelLoader, IDisposable
{
      private readonly RasterImage image;

      private readonly Rectangle bounds;

      private readonly Size targetSize;

      private readonly Rectangle destinationBounds;

      private readonly IPixelSource2 pixelSource;

      public PartialPixelLoader2(RasterCachedImage image, Rectangle bounds, Size targetSize, Point topLeft)
      {
            this.image = image;
            this.bounds = bounds;
            this.targetSize = targetSize;
            this.destinationBounds = new Rectangle(topLeft, bounds.Size);
            this.pixelSource = CachedRasterFactory.CreateCache(image, targetSize.Width, targetSize.Height);
      }

      public void NotifyHost()
      {
            object[] array = new object[1];
            array[0] = this;
            ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522668657), array);
      }

      public void Dispose()
      {
            this.pixelSource.Dispose();
      }

      public void Process(Rectangle rectangle, int[] pixels, Point origin, Point pixelOrigin)
      {
            Rectangle target = this.destinationBounds;
            // A block at (110, 60) with bounds at (100, 50) and topLeft (0, 0) moves to (10, 10).
            // Intersect then drops any part outside the destination rectangle.
            rectangle.Location = new Point(rectangle.X - this.bounds.X + target.X, rectangle.Y - this.bounds.Y + target.Y);
            rectangle.Intersect(target);
            // The location and end point come from the clipped rectangle; the pixels array is
            // passed on unchanged.
            this.pixelSource.Process(rectangle, pixels, rectangle.Location, rectangle.GetEndPoint());
      }
}
