/*
 * Bounding box stored as two corners, (X0,Y0) and (X1,Y1), which may come in either order. Only
 * the four raw values go to JSON, and X, Y, Width and Height are worked out from them on each
 * read.
 */
using System;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CdrBbox : CdrObjectContainer
    {
        private double x0;

        private double y0;

        private double x1;

        private double y1;

        [JsonProperty]
        public double X0
        {
            get { return x0; }
            set { x0 = value; }
        }

        [JsonProperty]
        public double Y0
        {
            get { return y0; }
            set { y0 = value; }
        }

        [JsonProperty]
        public double X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        [JsonProperty]
        public double Y1
        {
            get { return y1; }
            set { y1 = value; }
        }
        /// <summary>
        /// Not marked JsonProperty, so this is left out of serialized output.
        /// </summary>
        public double X
        {
            // Takes the smaller coordinate, so X0 = 5 and X1 = 2 gives X = 2.
            get { return X0 < X1 ? X0 : X1; }
        }
        public double Y
        {
            get { return Y0 < Y1 ? Y0 : Y1; }
        }
        public double Width
        {
            // Uses the absolute difference, so X0 = 5 and X1 = 2 gives Width = 3 whichever corner
            // comes first.
            get { return Math.Abs(X1 - X0); }
        }
        public double Height
        {
            get { return Math.Abs(Y1 - Y0); }
        }
    }
}
