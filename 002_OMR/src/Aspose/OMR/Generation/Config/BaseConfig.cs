using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config;

/// <summary>
/// Содержит основные свойства для всех типов элементов.
/// </summary>
public abstract class BaseConfig
{
	/// <summary>
	/// Тип элемента.
	/// </summary>
	[JsonProperty("element_type"), JsonConverter(typeof(StringEnumConverter))]
	public abstract ConfigType Type { get; set; }

	/// <summary>
	/// Имя элемента.
	/// </summary>
	[JsonProperty("name")]
	public abstract string Name { get; set; }

	/// <summary>
	/// Each element type fills in its own missing values through the setter.
	/// </summary>
	internal abstract void SetDefaultValues(DefaultSetter setter);
}
