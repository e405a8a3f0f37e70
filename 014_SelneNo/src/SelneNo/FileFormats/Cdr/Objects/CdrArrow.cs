/*
 * Data holder for an arrow dictionary entry: its geometry points and a byte array of point types,
 * serialized to JSON along with the inherited Id.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    /// <summary>
    /// With OptIn, only members marked JsonProperty are written to JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CdrArrow : CdrDictionaryItem
    {
        private PointD[] points;
        private byte[] pointTypes;

        /// <summary>
        /// Arrow geometry points
        /// </summary>
        [JsonProperty]
        public PointD[] Points
        {
            get { return points; }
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
