namespace GalnoRas.Comparison.Result
{
    /// <summary>
    /// Represents a Rectangle object that has X, Y coordinates and Width, Height 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct Rectangle
    {
        /// <summary>
        /// Height
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Width
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// X coordinates 
        /// </summary>
        public float X { get; set; }
        
        /// <summary>
        /// Y coordinates 
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Rectangle"/> struct.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public Rectangle(float x, float y, float width, float height)
        {
            // A Rectangle is a struct, so it is copied on assignment. Setting X, Y, Width or
            // Height on a copy leaves the original unchanged. Values are kept as given, negative
            // sizes included.
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }        
    }
}
