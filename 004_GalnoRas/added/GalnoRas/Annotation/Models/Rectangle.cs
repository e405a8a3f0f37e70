using System;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// The area an annotation covers on its page: top-left corner, width and height.
    /// </summary>
    [Serializable]
    public struct Rectangle
    {
        public Rectangle(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }
}
