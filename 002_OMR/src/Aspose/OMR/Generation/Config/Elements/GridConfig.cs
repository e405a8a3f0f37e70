/*
 * Holds the settings of an answer grid element: section and option counts, its column, alignment,
 * header style, orientation, margin, bubble look and an x/y position, each mapped through a
 * backing field to a JSON key. The constructor fills most of these before Newtonsoft reads the
 * input, so any key the JSON leaves out keeps the constructor value. SetDefaultValues afterwards
 * fills only bubble size and alignment from the DefaultSetter, which the constructor leaves unset.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

using Color = System.Drawing.Color;

namespace Aspose.OMR.Generation.Config.Elements
{
    public class GridConfig : BaseConfig
    {
        private string _name;
        private int _column;
        private int _sectionsCount;
        private int _optionsCount;
        private AlignmentEnum _gridAlignment;
        private GridHeaderTypeEnum _headerType;
        private int _headerBorderSize;
        private Color _headerBorderColor;
        private Orientation _gridOrientation;
        private int _verticalMargin;
        private BubbleSize _bubbleSize;
        private BubbleType _bubbleType;
        private int _xPosition;
        private int _yPosition;
				/// <summary>
				/// Starts as ConfigType.Grid and is written by name as element_type.
				/// </summary>
				private Aspose.OMR.Generation.Config.Enums.ConfigType _type = ConfigType.Grid;

				public GridConfig()
        {
            // These values hold for every key missing from the JSON; input with only a name yields
            // SectionsCount 8, OptionsCount 10, an Underline header of size 3 in Black, and
            // Horizontal orientation.
            SectionsCount = 8;
            OptionsCount = 10;
            // Name starts empty rather than null, unlike the other element configs here.
            Name = String.Empty;
            HeaderType = GridHeaderTypeEnum.Underline;
            HeaderBorderSize = 3;
            HeaderBorderColor = Color.Black;
            GridOrientation = Orientation.Horizontal;
            VerticalMargin = 0;
            // Both coordinates start at -1 and keep that value when the input has no x or y key.
            XPosition = -1;
            YPosition = -1;
            Column = 0;
        }

				[JsonProperty("name")]
        public override string Name
        {
            get => _name;
            set => _name = value;
        }

        [JsonProperty("column")]
        public int Column
        {
            get => _column;
            set => _column = value;
        }

        [JsonProperty("sections_count")]
        public int SectionsCount
        {
            get => _sectionsCount;
            set => _sectionsCount = value;
        }

        [JsonProperty("options_count")]
        public int OptionsCount
        {
            get => _optionsCount;
            set => _optionsCount = value;
        }

        [JsonProperty("align")]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlignmentEnum GridAlignment
        {
            get => _gridAlignment;
            set => _gridAlignment = value;
        }

        [JsonProperty("header_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public GridHeaderTypeEnum HeaderType
        {
            get => _headerType;
            set => _headerType = value;
        }

        [JsonProperty("header_border_size")]
        public int HeaderBorderSize
        {
            get => _headerBorderSize;
            set => _headerBorderSize = value;
        }

        /// <summary>
        /// Left out only when equal to default(Color), which is Color.Empty, so the constructor's
        /// Black is still written.
        /// </summary>
        [JsonProperty("header_border_color", NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Color HeaderBorderColor
        {
            get => _headerBorderColor;
            set => _headerBorderColor = value;
        }

        [JsonProperty("orientation")]
        [JsonConverter(typeof(StringEnumConverter))]
        public Orientation GridOrientation
        {
            get => _gridOrientation;
            set => _gridOrientation = value;
        }

        [JsonProperty("vertical_margin")]
        public int VerticalMargin
        {
            get => _verticalMargin;
            set => _verticalMargin = value;
        }

        [JsonProperty("bubble_size")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BubbleSize BubbleSize
        {
            get => _bubbleSize;
            set => _bubbleSize = value;
        }

        [JsonProperty("bubble_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BubbleType BubbleType
        {
            get => _bubbleType;
            set => _bubbleType = value;
        }

        /// <summary>
        /// Serialized as the short keys x and y rather than snake_case names.
        /// </summary>
        [JsonProperty("x")]
        public int XPosition
        {
            get => _xPosition;
            set => _xPosition = value;
        }

        [JsonProperty("y")]
        public int YPosition
        {
            get => _yPosition;
            set => _yPosition = value;
        }

        [JsonProperty("element_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public override Aspose.OMR.Generation.Config.Enums.ConfigType Type
        {
            get => _type;
            set => _type = value;
        }

        /// <summary>
        /// BubbleSize and GridAlignment get no constructor value, so they hold their enum defaults
        /// until this call; each is then replaced by what the DefaultSetter returns, with
        /// AlignmentEnum.undefined passed for alignment as in ContentConfig.
        /// </summary>
        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
            BubbleSize = defaultSetter.BubbleSizeOrDefault(BubbleSize);
            GridAlignment = defaultSetter.AlignmentOrDefault(GridAlignment, AlignmentEnum.undefined);
        }
    }
}
