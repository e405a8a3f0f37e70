/*
 * Base for filters that gather pixel regions before processing them. A region that covers the
 * whole filter bounds is processed at once. Any other region is copied into a tiled buffer,
 * created on first use, and null is returned. GetPixels then processes the accumulated buffer in
 * one pass.
 */
using Aspose.PSD;
using Aspose.PSD.ImageFilters.FilterOptions;

internal abstract partial class PixelFilterBase : ImageFilter
{
    
    private TiledBuffer<int> matrix;
    
    /// <summary>
    /// Backs IsCompleted and SetCompleted; nothing else in this class reads it.
    /// </summary>
    private bool isPreview;
    protected PixelFilterBase(FilterOptionsBase options)
        : 
            base(options)
    {
    }
    
    public bool IsCompleted()
    {
        return isPreview;
    }
    
    public void SetCompleted(bool value)
    {
        isPreview = value;
    }
    
    protected TiledBuffer<int> GetPixelBuffer()
    {
        return matrix;
    }
    
    public System.Collections.Generic.IEnumerable<RegionPixels> GetPixelRange(Rectangle rectangle, int[] input2)
    {
        if (rectangle == this.GetBounds())
        {
            // A full-bounds region skips the buffer entirely.
            return ProcessPixels(input2);
        }
        if (matrix == null)
        {
            matrix = CreatePixelBuffer();
        }
        // When the region spans the buffer's full width, its rows are contiguous there, so one
        // copy is enough. For example, with the buffer top at 0 and width 100, a region at top 10
        // with height 5 copies 500 items starting at index 1000.
        if (rectangle.Left == matrix.GetBounds().Left)
        {
            if (rectangle.Width == matrix.GetBounds().Width)
            {
                ArrayHelper2.Copy<int>(input2, 0, matrix, ((rectangle.Top - matrix.GetBounds().Top) * rectangle.Width), (rectangle.Width * rectangle.Height));
                return null;
            }
        }
        for (int i = 0; i < rectangle.Height; i++)
        {
            // Otherwise each row is copied separately: input row i goes to buffer row
            // Top+i−bufferTop, shifted by Left−bufferLeft columns.
            ArrayHelper2.Copy<int>(input2, i * rectangle.Width, matrix, (rectangle.Top + i - matrix.GetBounds().Top) * matrix.GetBounds().Width + rectangle.Left - matrix.GetBounds().Left, rectangle.Width);
        }
        return null;
    }
    
    public virtual void CompleteProcessing()
    {
    }
    
    public virtual System.Collections.Generic.IEnumerable<RegionPixels> GetPixels()
    {
        if (matrix == null)
        {
            // No partial region was ever collected, so there is nothing to process.
            return null;
        }
        return ProcessPixels(matrix.GetBackingList());
    }
    
    protected static RegionPixels ToBetRange(SourceRegion<int> result)
    {
        return new RegionPixels(result.Bounds, result.Items);
    }
    
    protected override void ReleaseManagedResources()
    {
        // The buffer is disposed through IDisposable, and only if one was created.
        System.IDisposable disposableMatrix = matrix;
        if (disposableMatrix != null)
        {
            disposableMatrix.Dispose();
        }
        base.ReleaseManagedResources();
    }
}
