/// <summary>
/// Resample filter holding a raster buffer that is disposed before the base class releases its own
/// managed resources.
/// </summary>
internal sealed class BufferedRegionWriter : ResampleFilter {
    private readonly SelneNo.Rectangle targetBounds;

    private RasterBuffer2<int> buffer;

    private SelneNo.Rectangle currentRegion;

    private SelneNo.Rectangle pendingRegion;

    private int rowIndex;

    private int rowCount;

    protected override void ReleaseManagedResources()
    {
        ReleaseBuffer();
        base.ReleaseManagedResources();
    }

    private void ReleaseBuffer()
    {
        // Nulling the field after Dispose makes a repeated release a no-op.
        if (buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
    }

    private sealed class RowFiller {
        public int Value;

        public int Count;

        public RowFiller()
        {
        }

        /// <summary>
        /// Writes Value into the first Count slots of destination without reading source, so
        /// destination must hold at least Count ints.
        /// </summary>
        internal unsafe void FillRow(int* destination, int* source)
        {
            for (int index = 0; index < Count; index++)
            {
                destination[index] = Value;
            }
        }
    }
}
