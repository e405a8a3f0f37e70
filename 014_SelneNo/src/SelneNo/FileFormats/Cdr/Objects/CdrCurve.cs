/*
 * Graphic object that holds a curve as an array of PointD points and a byte array of point types,
 * both opted into JSON.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CdrCurve : CdrGraphicObject
    {
        private PointD[] points;
        private byte[] pointTypes;
        [JsonProperty]
        public PointD[] Points
        {
            get { return points; }
            // The setter keeps the caller's array reference, so later changes to that array show
            // through Points.
            set { points = value; }
        }
        [JsonProperty]
        public byte[] PointTypes
        {
            get { return pointTypes; }
            set { pointTypes = value; }
        }
    }
}
