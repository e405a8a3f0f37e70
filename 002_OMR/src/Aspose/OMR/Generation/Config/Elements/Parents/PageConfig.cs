/*
 * Holds the settings of one page node in a generation config tree and maps them to and from JSON
 * through Newtonsoft attributes. The constructor sets the margins to -1 and sets the paper size,
 * orientation and rotation point to NotSet. A page read from JSON that leaves out any of those
 * keys therefore keeps these markers instead of zero or the enum's first value. Nested elements
 * sit in Children, and SetDefaultValues leaves the page as it is.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Parents
{
    public class PageConfig : ParentConfig
    {
        private string _name;

        private Orientation _orientation;
        private PaperSize _paperSize;
        private int _leftMargin;
        private int _rightMargin;
        private RotationPointPosition _rotationPointPosition;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }

        /// <summary>
        /// Starts as Page, but the public setter is bound to element_type, so JSON or a caller can
        /// store any ConfigType here; nothing keeps it matched to the class.
        /// </summary>
        private ConfigType _type = ConfigType.Page;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// Include puts the key in the output even when the value equals the enum's zero value,
        /// overriding any serializer-wide default skipping.
        /// </summary>
        [JsonProperty("orientation", DefaultValueHandling = DefaultValueHandling.Include)]
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }
        [JsonProperty("paper_size", DefaultValueHandling = DefaultValueHandling.Include), JsonConverter(typeof(StringEnumConverter))]
        public PaperSize PaperSize
        {
            get { return _paperSize; }
            set { _paperSize = value; }
        }
        [JsonProperty("left_margin")]
        public int LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }
        [JsonProperty("right_margin")]
        public int RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }
        [JsonProperty("rotation_point_position", DefaultValueHandling = DefaultValueHandling.Include), JsonConverter(typeof(StringEnumConverter))]
        public RotationPointPosition RotationPointPosition
        {
            get { return _rotationPointPosition; }
            set { _rotationPointPosition = value; }
        }

        public PageConfig()
        {
            RotationPointPosition = RotationPointPosition.NotSet;
            RightMargin = -1;
            LeftMargin = -1;
            PaperSize = PaperSize.NotSet;
            Orientation = Orientation.NotSet;
        }

        /// <summary>
        /// Does nothing, so the -1 and NotSet markers survive a call to it.
        /// </summary>
        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
