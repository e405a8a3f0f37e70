/*
 * Describes a paragraph node: a named container of child configs with a paragraph type and a
 * vertical alignment, both read and written as enum names through StringEnumConverter. The
 * constructor starts each paragraph as Normal and Center, so JSON that leaves out paragraph_type
 * or vertical_align keeps those values. SetDefaultValues changes nothing.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Parents
{
    public class ParagraphConfig : ParentConfig
    {
        private string _name;

        private ParagraphTypeEnum _paragraphType;
        private List<BaseConfig> _children = new();
        private VerticalAlignment _verticalAlignment;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }
        [JsonProperty("paragraph_type", NullValueHandling = NullValueHandling.Include), JsonConverter(typeof(StringEnumConverter))]
        public ParagraphTypeEnum ParagraphType { get { return _paragraphType; } set { _paragraphType = value; } }
        [JsonProperty("vertical_align", NullValueHandling = NullValueHandling.Include), JsonConverter(typeof(StringEnumConverter))]
        public VerticalAlignment VerticalAlignment { get { return _verticalAlignment; } set { _verticalAlignment = value; } }

        /// <summary>
        /// Fixed to Paragraph at creation, but the setter accepts any value, so a different
        /// element_type in JSON is stored as given.
        /// </summary>
        private ConfigType _type = ConfigType.Paragraph;

        [JsonProperty("element_type"), JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type { get { return _type; } set { _type = value; } }

        public ParagraphConfig()
        {
            ParagraphType = ParagraphTypeEnum.Normal;
            VerticalAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Empty, so the constructor values are the only fallback this class applies.
        /// </summary>
        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
