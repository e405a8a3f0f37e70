/*
 * Represents one row of a custom answer sheet as a ParentConfig that carries only a name, its
 * nested element configs and an element_type of CustomRow, all mapped to JSON keys;
 * SetDefaultValues applies nothing.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;

public class CustomRowConfig : ParentConfig
{
    private string _name;
    private List<BaseConfig> _children = new();
    private ConfigType _type = ConfigType.CustomRow;

    public CustomRowConfig()
    {
    }

    [JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// DefaultValueHandling.Ignore drops only a null list from the output; an empty one is still
    /// written.
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children
    {
        get => _children;
        set => _children = value;
    }

    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type
    {
        get => _type;
        set => _type = value;
    }

    internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
    }
}
