/// <summary>
/// Grid indexed by four coordinates and stored as an outer array of 3D slices. Each slice is padded
/// around the logical height, depth and frame extents, so callers can index a margin outside the
/// logical range. The indexers and GetView add fixed offsets to each coordinate. Slices are
/// allocated up front, or on first access through GetOrCreateSlice when allocation is deferred.
/// SetSliceData replaces one slice and also the shared offsets and sizes used by every later access
/// and by every slice created afterwards.
/// </summary>
internal sealed class PaddedVolume<T> {
    private readonly int sliceOffset;
    private readonly int paddedWidth;
    private int offsetY;
    private int paddedHeight;
    private int offsetZ;
    private int paddedDepth;
    private int offsetW;
    private int paddedFrames;
    private T[][,,] slices;
    private readonly int width;
    private readonly int height;
    private readonly int depth;
    private readonly int frameCount;
    public PaddedVolume(int width, int height, int depth, int frameCount, int scale = 3, bool centered = false, bool padOuter = true, bool deferAllocation = false) {
        this.width = width;
        this.height = height;
        this.depth = depth;
        this.frameCount = frameCount;
        // With scale 3 and width 10, paddedWidth is 10*3+6 = 36; padOuter false leaves width and
        // height unpadded, while depth and frames are padded in both cases.
        paddedWidth = padOuter ? width * scale + 6 : width;
        paddedHeight = padOuter ? height * scale + 6 : height;
        paddedDepth = depth * scale + 6;
        paddedFrames = frameCount * scale + 6;
        // Centered puts index 0 in the middle of each padded extent (36/2 = 18, so indices from
        // -18 to 17); otherwise index 0 sits 3 cells in, allowing -3 up to scale*n+2.
        if (centered) {
            sliceOffset = padOuter ? paddedWidth / 2 : 0;
            offsetY = padOuter ? paddedHeight / 2 : 0;
            offsetZ = paddedDepth / 2;
            offsetW = paddedFrames / 2;
        } else {
            sliceOffset = offsetY = padOuter ? 3 : 0;
            offsetZ = offsetW = 3;
        }
        // The outer array spans paddedWidth; with deferAllocation every entry stays null until
        // GetOrCreateSlice or AllocateSlice fills it.
        slices = new T[paddedWidth][,,];
        if (!deferAllocation) {
            for (int i = 0; i < paddedWidth; i++) {
                slices[i] = CreateSlice();
            }
        }
    }
    /// <summary>
    /// The unsigned overload always uses the corner origin, outer padding and eager allocation.
    /// </summary>
    public PaddedVolume(uint width, uint height, uint depth, uint frameCount, int scale = 3) : this((int)width, (int)height, (int)depth, (int)frameCount, scale, false, true, false) {
    }
    public int GetWidth() {
        return width;
    }
    public int GetHeight() {
        return height;
    }
    public int GetDepth() {
        return depth;
    }
    public int GetFrameCount() {
        return frameCount;
    }
    public T[][,,] GetSlices() {
        return slices;
    }
    public void SetSlices(T[][,,] value) {
        // Only the outer length is compared; the shape of each replacement slice is not checked.
        if (slices.Length != value.Length) {
            throw new System.NotSupportedException();
        }
        slices = value;
    }
    public int GetPaddedWidth() {
        return paddedWidth;
    }
    public int GetPaddedHeight() {
        return paddedHeight;
    }
    public int GetPaddedDepth() {
        return paddedDepth;
    }
    public int GetPaddedFrames() {
        return paddedFrames;
    }
    public T this[int slice, int y, int z, int w] {
        get {
            // A read of a slice that is not yet allocated allocates it, so reads never meet a null
            // slice.
            return GetOrCreateSlice(slice)[y + offsetY, z + offsetZ, w + offsetW];
        }
        set {
            GetOrCreateSlice(slice)[y + offsetY, z + offsetZ, w + offsetW] = value;
        }
    }
    public PaddedGrid3D<T> GetView(int slice) {
        // The view captures the offsets and sizes current at this call, so a later SetSliceData
        // does not change it.
        return new PaddedGrid3D<T>(GetOrCreateSlice(slice), offsetY, offsetZ, offsetW, paddedHeight, paddedDepth, paddedFrames, GetHeight(), GetDepth(), GetFrameCount());
    }
    public void AllocateSlice(int slice) {
        slices[slice + sliceOffset] = CreateSlice();
    }
    public void SetSliceFrom(int source, int target) {
        // The target slot holds the same array object as the source slot, so writes through either
        // slice index show in both.
        slices[target + sliceOffset] = GetOrCreateSlice(source);
    }
    /// <summary>
    /// The offsets and padded sizes are shared by all slices, so changing them here also changes
    /// how every other slice is indexed and the shape of slices created afterwards.
    /// </summary>
    public void SetSliceData(int slice, T[,,] data, int y, int z, int w, int sizeY, int sizeZ, int sizeW) {
        slices[slice + sliceOffset] = data;
        offsetY = y;
        offsetZ = z;
        offsetW = w;
        paddedHeight = sizeY;
        paddedDepth = sizeZ;
        paddedFrames = sizeW;
    }
    private T[,,] GetOrCreateSlice(int slice) {
        return slices[slice + sliceOffset] ?? (slices[slice + sliceOffset] = CreateSlice());
    }
    private T[,,] CreateSlice() {
        return new T[paddedHeight, paddedDepth, paddedFrames];
    }
}
