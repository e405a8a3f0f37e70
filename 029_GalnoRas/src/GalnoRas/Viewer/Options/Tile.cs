using System;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// Represents a tile of document. Tile may be used to view the portion of document only.
    /// </summary>
    public class Tile
    {
        private int startPointX;
        private int startPointY;
        private int width;
        private int height;

        /// <summary>
        /// Represents the constructor for <c>Tile</c> object.
        /// </summary>
        public Tile(int startPointX, int startPointY, int width, int height)
        {
            // Zero is allowed, so a tile may start at the top-left corner of the page.
            if (startPointX < 0 || startPointY < 0)
                throw new ArgumentException("Start point coordinates must be 0 or more");

            // A width or height of exactly 1 passes; only values below 1 are rejected.
            if (width < 1 || height < 1)
                throw new ArgumentException("Width and height wufst be more than 1");

            // Fields are assigned only after both checks pass. The setters are private, so a Tile
            // cannot change afterwards.
            setStartPointX(startPointX);
            setStartPointY(startPointY);
            setWidth(width);
            setHeight(height);
        }

        /// <summary>
        /// Gets the X-coordinate for the left point of the tile. The value should be 0 or more.
        /// </summary>
        public int StartPointX
        {
            get { return this.startPointX; }
        }

        private void setStartPointX(int startPointX)
        {
            this.startPointX = startPointX;
        }

        /// <summary>
        /// Gets the Y-coordinate for the upper point of the tile. The value should be 0 or more.
        /// </summary>
        public int StartPointY
        {
            get { return this.startPointY; }
        }

        private void setStartPointY(int startPointY)
        {
            this.startPointY = startPointY;
        }

        /// <summary>
        /// Gets the tile width. The value should be more than 0.
        /// </summary>
        public int Width
        {
            get { return this.width; }
        }

        private void setWidth(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Gets the tile height. The value should be more than 0.
        /// </summary>
        public int Height
        {
            get { return this.height; }
        }

        private void setHeight(int height)
        {
            this.height = height;
        }

        /// <summary>
        /// Gets X-coordinate for the right point of the tile.
        /// </summary>
        /// <returns>X-coordinate for the right point of the tile.</returns>
        public int GetEndPointX()
        {
            // Start plus width. For example, a tile at X 10 that is 5 wide gives 15.
            return StartPointX + Width;
        }

        /// <summary>
        /// Gets Y-coordinate for the bottom point of the tile.
        /// </summary>
        /// <returns>Y-coordinate for the bottom point of the tile.</returns>
        public int GetEndPointY()
        {
            // Start plus height. For example, a tile at Y 20 that is 30 high gives 50.
            return StartPointY + Height;
        }
    }
}
