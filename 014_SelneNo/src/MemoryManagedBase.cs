using System;
using System.Linq;

/// <summary>
/// Base class for loaders that take the memory manager from the parent image.
/// </summary>
internal abstract class MemoryManagedBase : RasterImageLoaderBase, IPixelSource
{
    /// <summary>
    /// Gets or sets the memory manager.
    /// </summary>
    /// <value>
    /// The memory manager.
    /// </value>
    /// <exception cref="NotSupportedException">The setter is not supported</exception>
    public BufferPool2 MemoryMgr
    {
        // Returns null when there is no parent image; the setter always throws.
        get
        {
            return this.ParentImage?.GetMemoryManager();
        }
        set
        {
            throw new NotSupportedException();
        }
    }
}
