/*
 * Keeps four arrays of equal length side by side, so index i in each one describes the same item.
 * The constructor rejects arrays whose lengths differ.
 */
using ZenbeMex;

namespace ZenbeMex
{
    internal sealed class ShapeSource
    {
        public ShapeSource(Drawable[] phrases, System.Drawing.RectangleF[] rects, PathFigure[] shapes, float[] texts)
        {
            // Every array is checked against phrases.Length. A null array throws
            // NullReferenceException here.
            if (shapes.Length != phrases.Length || texts.Length != phrases.Length || rects.Length != phrases.Length)
            {
                throw new System.ArgumentException(StringTable2.Lookup(-2076937337));
            }

            // The shapes parameter is stored as the lines and texts as the scales. The getters
            // follow this mapping, not the parameter names.
            this.SetShapes(phrases);
            this.SetBounds(rects);
            this.SetLines(shapes);
            this.SetScales(texts);
        }

        /// <summary>
        /// A shared instance built from four zero-length arrays.
        /// </summary>
        public static ShapeSource Empty = new ShapeSource(new Drawable[0], new System.Drawing.RectangleF[0], new PathFigure[0], new float[0]);

        private PathFigure[] _lines;
        private float[] _scales;
        private Drawable[] _shapes;
        private System.Drawing.RectangleF[] _bounds;

        /// <summary>
        /// Each getter returns the stored array itself, so writing to it changes this instance.
        /// </summary>
        public PathFigure[] GetLines()
        {
            return this._lines;
        }

        private void SetLines(PathFigure[] d)
        {
            this._lines = d;
        }

        public float[] GetScales()
        {
            return this._scales;
        }

        private void SetScales(float[] d)
        {
            this._scales = d;
        }

        public Drawable[] GetShapes()
        {
            return this._shapes;
        }

        private void SetShapes(Drawable[] d)
        {
            this._shapes = d;
        }

        public System.Drawing.RectangleF[] GetBounds()
        {
            return this._bounds;
        }

        private void SetBounds(System.Drawing.RectangleF[] d)
        {
            this._bounds = d;
        }
    }
}
