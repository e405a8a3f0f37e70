/*
 * Describes a blank spacer element with a name and a height, serialized under name, height and
 * element_type, where the type starts as EmptyLine; SetDefaultValues applies nothing, so a missing
 * height stays 0.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class EmptyLineConfig : BaseConfig
{
    private string _name;
    private int _height;
		private Aspose.OMR.Generation.Config.Enums.ConfigType _type = ConfigType.EmptyLine;

		public EmptyLineConfig()
    {
    }

		[JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    [JsonProperty("height")]
    public int Height
    {
        get => _height;
        set => _height = value;
    }

		[JsonProperty("element_type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public override Aspose.OMR.Generation.Config.Enums.ConfigType Type
		{
			get => _type;
			set => _type = value;
		}

		internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
    }
}
