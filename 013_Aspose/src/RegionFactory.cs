/// <summary>
/// An abstract factory base that declares only four private nested region types, two built on
/// BlockRegionBase and two on TiledRegionBase. The plain variants take their bit depth from the
/// caller. The Fixed variants pass a depth of 48 to their base, and the tiled Fixed variant also
/// passes 3 channels. SquareBlockRegion accepts a channel count, but its base constructor is given
/// none.
/// </summary>
internal abstract class RegionFactory : RegionFactoryBase
{
    private sealed class SquareBlockRegion : BlockRegionBase
    {
        public SquareBlockRegion(TiffDirectory directory, int width, int height, int blockSize, int channelCount, int bitDepth, PixelSource source)
            : base(directory, width, height, blockSize, bitDepth, source)
        {
        }
    }

    private sealed class SquareBlockRegionFixed : BlockRegionBase
    {
        public SquareBlockRegionFixed(TiffDirectory directory, int width, int height, int blockSize, PixelSource source)
            : base(directory, width, height, blockSize, 48, source)
        {
        }
    }

    private sealed class TiledBlockRegion : TiledRegionBase
    {
        public TiledBlockRegion(TiffDirectory directory, int width, int height, int blockSize, int bitDepth, int channelCount, PixelSource source)
            : base(directory, width, height, blockSize, bitDepth, channelCount, source)
        {
        }
    }

    private sealed class TiledBlockRegionFixed : TiledRegionBase
    {
        public TiledBlockRegionFixed(TiffDirectory directory, int width, int height, int blockSize, PixelSource source)
            : base(directory, width, height, blockSize, 48, 3, source)
        {
        }
    }
}
