using System;
using SelneNo.CoreExceptions;

/// <summary>
/// Helper container class holding four byte [,] planes of equal size, split
/// from packed 32-bit pixel values.
///
/// The planes are indexed as [plane][x, y].
/// </summary>
internal sealed class ImageMatrix
{
    /// <summary>
    /// The four planes
    /// </summary>
    private readonly byte[][,] planes;

    /// <summary>
    /// Width of the planes
    /// </summary>
    private int width;

    /// <summary>
    /// Height of the planes
    /// </summary>
    private int height;

    /// <summary>
    /// Number of planes
    /// </summary>
    private int planeCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageMatrix"/> class.
    /// </summary>
    /// <param name="pixels"> The packed pixels of the image.</param>
    /// <param name="width"> The width of the image.</param>
    /// <exception cref="System.ArgumentNullException">pixels cannot be null</exception>
    /// <exception cref="ImageException">width cannot be zero, pixels cannot be empty
    /// and pixels.Length must be a multiple of width</exception>
    public unsafe ImageMatrix(int[] pixels, int width)
    {
        // Create the callback that fills the planes
        var filler = new PlaneFiller();
        // The width is stored on the filler first, so the checks below and the fill callback read
        // the same value.
        filler.columnCount = width;

        // Create arrays to hold all values
        planes = new byte[4][,];

        // Check pixel array
        if (pixels == null)
        {
            // Null is rejected before pixels.Length is read in the next check.
            throw new ArgumentNullException(StringDecoder.DecodeString(312930472));
        }

        // Zero width is tested first, so the modulo never divides by zero. An empty array, or a
        // length that leaves a partial last row, is also rejected.
        if ((filler.columnCount == 0)
            || (pixels.Length == 0)
            || ((pixels.Length % filler.columnCount) != 0))
        {
            throw new ImageException(string.Format(StringDecoder.DecodeString(312930495)));
        }

        // Calculate height
        filler.rowCount = pixels.Length / filler.columnCount;

        // For example, 6 pixels at width 3 give height 2. This constructor always sets the plane
        // count to 4.
        SetWidth(filler.columnCount);
        SetHeight(filler.rowCount);
        SetPlaneCount(4);

        // Create the array
        for (int iter = 0; iter < 4; iter++)
        {
            // The first dimension is the column. Each plane is therefore addressed [x, y], and a
            // row is not contiguous.
            planes[iter] = new byte[filler.columnCount, filler.rowCount];
        }

        // Prepare the fields for the callback
        filler.readIndex = 0;
        // The filler gets the same outer array, so its writes land in this instance's planes.
        filler.targetPlanes = planes;

        // Fill the planes from the pinned pixel array
        NativeMemory.WithPinned(pixels, null, filler.FillPlanes);
    }

    /// <summary>
    /// Gets the first plane.
    /// </summary>
    /// <value>The first plane.</value>
    public byte[,] GetPlane0()
    {
        return planes[0];
    }

    /// <summary>
    /// Sets the first plane.
    /// </summary>
    /// <param name="value">The first plane.</param>
    public void SetPlane0(byte[,] value)
    {
        // The plane setters do no size check. A replacement plane may differ from the stored width
        // and height.
        planes[0] = value;
    }

    /// <summary>
    /// Gets the second plane.
    /// </summary>
    /// <value>The second plane.</value>
    public byte[,] GetPlane1()
    {
        return planes[1];
    }

    /// <summary>
    /// Sets the second plane.
    /// </summary>
    /// <param name="value">The second plane.</param>
    public void SetPlane1(byte[,] value)
    {
        planes[1] = value;
    }

    /// <summary>
    /// Gets the third plane.
    /// </summary>
    /// <value>The third plane.</value>
    public byte[,] GetPlane2()
    {
        return planes[2];
    }

    /// <summary>
    /// Sets the third plane.
    /// </summary>
    /// <param name="value">The third plane.</param>
    public void SetPlane2(byte[,] value)
    {
        planes[2] = value;
    }

    /// <summary>
    /// Gets the fourth plane.
    /// </summary>
    /// <value>The fourth plane.</value>
    public byte[,] GetPlane3()
    {
        return planes[3];
    }

    /// <summary>
    /// Sets the fourth plane.
    /// </summary>
    /// <param name="value">The fourth plane.</param>
    public void SetPlane3(byte[,] value)
    {
        planes[3] = value;
    }

    /// <summary>
    /// Gets the width of the arrays
    /// </summary>
    /// <value>The width.</value>
    public int GetWidth()
    {
        return width;
    }

    /// <summary>
    /// Sets the width of the arrays.
    /// </summary>
    /// <param name="value">The width to set.</param>
    protected void SetWidth(int value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the height of the arrays.
    /// </summary>
    /// <value>The height.</value>
    public int GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Sets the height of the arrays.
    /// </summary>
    /// <param name="value">The  height to set.</param>
    protected void SetHeight(int value)
    {
        height = value;
    }

    /// <summary>
    /// Gets the number of planes.
    /// </summary>
    /// <value>The number of planes.</value>
    public int GetPlaneCount()
    {
        return planeCount;
    }

    /// <summary>
    /// Sets the number of planes.
    /// </summary>
    /// <param name="value">The number of planes to set.</param>
    protected void SetPlaneCount(int value)
    {
        planeCount = value;
    }

    /// <summary>
    /// Private callback class.
    /// </summary>
    private sealed class PlaneFiller
    {
        /// <summary>
        /// Number of columns
        /// </summary>
        public int columnCount;

        /// <summary>
        /// Index of the next value to read
        /// </summary>
        public int readIndex;

        /// <summary>
        /// Internal reference to enclosing class's array
        /// </summary>
        public byte[][,] targetPlanes;

        /// <summary>
        /// Our copy of the height
        /// </summary>
        public int rowCount;

        /// <summary>
        /// Splits the packed values at the first pointer into the target planes.
        /// </summary>
        /// <param name="img1Ptr">The packed pixel values.</param>
        /// <param name="img2Ptr">Not used.</param>
        internal unsafe void FillPlanes(int* img1Ptr, int* img2Ptr)
        {
            // Iterate over this image's bidimensional array
            for (int y = 0; y < rowCount; y++)
            {
                for (int x = 0; x < columnCount; x++)
                {
                    // Values are read row by row in array order. At width 3, the value at index 4
                    // lands at x = 1, y = 1.
                    int val = img1Ptr[readIndex++];

                    // Now split the four channels
                    targetPlanes[0][x, y] = (byte)(val >> 24 & 0xff);
                    // Plane 0 takes the top byte and the others follow downward. 0x11223344 gives
                    // 0x11, 0x22, 0x33 and 0x44 in planes 0 to 3.
                    targetPlanes[1][x, y] = (byte)(val >> 16 & 0xff);
                    targetPlanes[2][x, y] = (byte)(val >> 8 & 0xff);
                    targetPlanes[3][x, y] = (byte)(val & 0xff);
                }
            }
        }
    }
}
