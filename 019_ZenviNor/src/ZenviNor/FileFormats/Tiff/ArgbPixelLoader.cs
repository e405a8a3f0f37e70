/*
 * Receives blocks of ARGB32 pixels and writes each block into dataSource at the given area. The
 * global and relative positions are not used.
 */
namespace ZenviNor.FileFormats.Tiff
{
    using ZenviNor;
    
    internal sealed class ArgbPixelLoader : ZenviNor.IPartialArgb32PixelLoader
    {
        private readonly ZenviNor.RasterImage dataSource;
        
        public ArgbPixelLoader(ZenviNor.RasterImage dataSource)
        {
            this.dataSource = dataSource;
        }
        
        public void Process(ZenviNor.Rectangle area, int[] pixels, ZenviNor.Point globalPosition, ZenviNor.Point relativePosition)
        {
            dataSource.SaveArgb32Pixels(area, pixels);
        }
    }
}
