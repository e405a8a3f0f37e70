/*
 * Describes a custom trigger element with value, name, target, bubble look and trigger type, each
 * mapped to a JSON key with enums written by name; SetDefaultValues fills only the bubble size.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class CustomTriggerConfig : BaseConfig
{
    private string _value;
    private string _name;
    private string _target;
    /// <summary>
    /// BubbleSize is a public field; Newtonsoft binds attributed fields as well, so it is still
    /// read and written as bubble_size.
    /// </summary>
    [JsonProperty("bubble_size")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleSize BubbleSize;
    private BubbleType _bubbleType;
    /// <summary>
    /// _type backs TriggerType (trigger_type), while the element kind lives in _elementType, which
    /// starts as ConfigType.CustomTrigger and is written as element_type.
    /// </summary>
    private TriggerType _type;
		private Aspose.OMR.Generation.Config.Enums.ConfigType _elementType = ConfigType.CustomTrigger;

		public CustomTriggerConfig()
    {
    }

    [JsonProperty("value")]
    public string Value
    {
        get => _value;
        set => _value = value;
    }

    [JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    [JsonProperty("target")]
    public string Target
    {
        get => _target;
        set => _target = value;
    }

    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType
    {
        get => _bubbleType;
        set => _bubbleType = value;
    }

    [JsonProperty("trigger_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public TriggerType TriggerType
    {
        get => _type;
        set => _type = value;
    }

		[JsonProperty("element_type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public override Aspose.OMR.Generation.Config.Enums.ConfigType Type
		{
			get => _elementType;
			set => _elementType = value;
		}

		internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
        BubbleSize = defaultSetter.BubbleSizeOrDefault(BubbleSize);
    }
}
