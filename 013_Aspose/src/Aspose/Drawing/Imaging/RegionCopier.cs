/*
 * Copies a block of pixels from one raster image into another with a given alpha. The constructor
 * moves a negative location to zero, clips the region against both images and rejects empty
 * results. Start has the source image walk the block and call WriteIndices for each loaded area,
 * which fills the shared TransferState and applies it to the matching rows of the target.
 */
namespace Aspose.Drawing.Imaging
{
    using System;

    internal sealed class RegionCopier : IIndexWriter, ILongTransform
    {
        private readonly RasterImageBase target;
        private readonly BlockRegion region;
        private readonly ColorBuffer location;
        private readonly TransferState state;

        public RegionCopier(RasterImageBase source, ColorBuffer location, RasterImageBase target, BlockRegion region, byte alpha)
        {
            bool adjusted = false;
            BlockRegion shift = default(BlockRegion);
            ColorBuffer start = location;
            // A negative location is moved to 0 on that axis, and the region restarts at the
            // skipped offset and spans the rest of the target: x of -10 with a target 100 wide
            // gives a region at x 10 that is 90 wide.
            if (location.GetX() < 0)
            {
                shift.SetX(-location.GetX());
                start.SetX(0);
                adjusted = true;
            }

            if (location.GetY() < 0)
            {
                shift.SetY(-location.GetY());
                start.SetY(0);
                adjusted = true;
            }

            if (adjusted)
            {
                shift.SetWidth(target.GetWidth() - shift.GetX());
                shift.SetHeight(target.ReadInt() - shift.GetY());
                region = shift;
                location = start;
            }

            region = RegionCopier.ClipRegion(source, location, target, region);
            // The location itself must fall inside the source bounds, or construction fails.
            if (!source.Bounds().Contains(location))
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(2013458661));
            }

            if (region.GetWidth() * region.GetHeight() == 0)
            {
                throw new ArgumentOutOfRangeException(StringTable.Get(2013458664));
            }

            this.state = new TransferState(source, alpha);
            this.target = target;
            this.region = region;
            this.location = location;
        }

        public static BlockRegion ClipRegion(RasterImageBase source, ColorBuffer location, RasterImageBase target, BlockRegion region)
        {
            // The target area is kept no larger than the source can supply in either direction, so
            // a source area 40 wide against a target area 80 wide gives width 40.
            BlockRegion sourceArea = BlockRegion.Intersect(new BlockRegion(location, source.Bounds()), source.Bounds());
            BlockRegion targetArea = BlockRegion.Intersect(region, target.Bounds());
            if (sourceArea.GetWidth() * sourceArea.GetHeight() == 0 || targetArea.GetWidth() * targetArea.GetHeight() == 0)
            {
                // An empty area on either side yields the default region, which the constructor
                // then rejects.
                return default(BlockRegion);
            }

            targetArea.SetWidth(Math.Min(targetArea.GetWidth(), sourceArea.GetWidth()));
            targetArea.SetHeight(Math.Min(targetArea.GetHeight(), sourceArea.GetHeight()));
            return targetArea;
        }

        public static bool CanCopy(RasterImageBase source, ColorBuffer location, RasterImageBase target, BlockRegion region)
        {
            if (source == null)
            {
                throw new ArgumentNullException(StringTable.Get(2013458655));
            }

            if (target == null)
            {
                throw new ArgumentNullException(StringTable.Get(2013458626));
            }

            // Uses the same intersections as ClipRegion, after null checks, and only tests whether
            // both areas are non-empty.
            BlockRegion sourceArea = BlockRegion.Intersect(new BlockRegion(location, source.Bounds()), source.Bounds());
            BlockRegion targetArea = BlockRegion.Intersect(region, target.Bounds());
            return sourceArea.GetWidth() * sourceArea.GetHeight() > 0 && targetArea.GetWidth() * targetArea.GetHeight() > 0;
        }

        public void Start()
        {
            this.state.Source.GetImage().Apply(new BlockRegion(this.location, this.region.GetSize()), this);
        }

        public long Transform(long value)
        {
            return value * 4L;
        }

        public void WriteIndices(BlockRegion area, int[] pixels, ColorBuffer first, ColorBuffer second)
        {
            this.state.Load(pixels, area);
            BlockRegion destination = this.region;
            // Each loaded area maps to the target by its row offset from the copy start: region y
            // 20, location y 5 and area y 15 give destination y 30, while x stays at the region's
            // x.
            destination.SetY(this.region.GetY() + area.GetY() - this.location.GetY());
            destination.SetSize(area.GetSize());
            RasterImageBase image = this.target;
            // When the predicate holds, the target is registered with the current render context
            // and written through that context instead of directly.
            if (FalsePredicates.IsNever(image))
            {
                RenderContext context = RenderContext.GetCurrent();
                context.Register(image, context.GetHashCode() ^ image.GetHashCode());
                context.Apply(image, destination, this.state);
            }
            else
            {
                image.Apply(destination, this.state);
            }
        }
    }
}
