/*
 * Wraps a Shape and forwards its alternative text, position, size, rotation, fill, stroke and wrap
 * type, so every read and write acts on the shape itself. Equality is decided by comparing the
 * current values of those properties between two wrappers, not by which Shape object each wraps.
 * This lets two distinct shapes count as equal when they look and sit alike. AlternativeText is
 * the one exposed property that equality does not compare.
 */
using ZenbeMex.Drawing;
using System.Drawing;

namespace GalnoRas.Comparison.Words.Styles
{
    class ComparisonShapeStyle : IComparisonStyle2
    {
        readonly Shape _shape;
        internal ComparisonShapeStyle(Shape shape)
        {
            _shape = shape;
        }
        public string AlternativeText
        {
            get { return _shape.AlternativeText; }
            set { _shape.AlternativeText = value; }
        }

        public double Top
        {
            get { return _shape.Top; }
            set { _shape.Top = value; }
        }

        public double Left
        {
            get { return _shape.Left; }
            set { _shape.Left = value; }
        }

        public Color FillColor
        {
            get { return _shape.FillColor; }
            set { _shape.FillColor = value; }
        }

        public Color StrokeColor
        {
            get { return _shape.StrokeColor; }
            set { _shape.StrokeColor = value; }
        }

        public bool Filled
        {
            get { return _shape.Filled; }
            set { _shape.Filled = value; }
        }

        public bool Stroked
        {
            get { return _shape.Stroked; }
            set { _shape.Stroked = value; }
        }

        public double StrokeWeight
        {
            get { return _shape.StrokeWeight; }
            set { _shape.StrokeWeight = value; }
        }

        public double Width
        {
            get { return _shape.Width; }
            set { _shape.Width = value; }
        }

        public double Height
        {
            get { return _shape.Height; }
            set { _shape.Height = value; }
        }

        public double Rotation
        {
            get { return _shape.Rotation; }
            set { _shape.Rotation = value; }
        }

        public WrapType WrapType
        {
            get { return _shape.WrapType; }
            set { _shape.WrapType = value; }
        }

        /// <summary>
        /// The as cast turns null or any non-ComparisonShapeStyle argument into null, which the
        /// typed overload then answers with false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ComparisonShapeStyle);
        }

        public bool Equals(ComparisonShapeStyle shapeStyle)
        {
            // If parameter is null return false.
            if (shapeStyle == null)
                return false;
            // No == operator is declared here, so this is a reference check: the same wrapper
            // returns true without reading the shape.
            if (this == shapeStyle)
                return true;
            // Return true if the fields match:
            if (Top.Equals(shapeStyle.Top))
                if (Left.Equals(shapeStyle.Left))
                    if (FillColor.Equals(shapeStyle.FillColor))
                        if (StrokeColor.Equals(shapeStyle.StrokeColor))
                            if (Filled.Equals(shapeStyle.Filled))
                                if (Stroked.Equals(shapeStyle.Stroked))
                                    if (StrokeWeight.Equals(shapeStyle.StrokeWeight))
                                        if (Width.Equals(shapeStyle.Width))
                                            if (Height.Equals(shapeStyle.Height))
                                                if (Rotation.Equals(shapeStyle.Rotation))
                                                    return WrapType.Equals(shapeStyle.WrapType);

            // Reached as soon as any compared property differs between the two shapes.
            return false;
        }
    }
}
