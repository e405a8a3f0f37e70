/*
 * Graphic object for artistic text that carries an origin point and an integer text index, both
 * opted into JSON serialization.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects
{
    [JsonObject(MemberSerialization.OptIn)]
    public class CdrArtisticText : CdrGraphicObject
    {
        private PointD origin;
        /// <summary>
        /// The index is stored as given, with no range check here.
        /// </summary>
        private int textIndex;
        [JsonProperty]
        public PointD Origin
        {
            get { return origin; }
            set { origin = value; }
        }

        [JsonProperty]
        public int TextIndex
        {
            get { return textIndex; }
            set { textIndex = value; }
        }
    }
}
