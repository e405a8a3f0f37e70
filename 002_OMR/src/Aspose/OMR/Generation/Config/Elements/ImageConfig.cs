using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

/// <summary>
/// Представляет конфигурацию для изображения
/// </summary>
public class ImageConfig : BaseConfig
{
    /// <summary>
    /// Имя элемента
    /// </summary>
    [JsonProperty("name")]
    public override string Name { get; set; }

    /// <summary>
    /// Путь до изображения
    /// </summary>
    [JsonProperty("image_path")]
    public string Path { get; set; }

    /// <summary>
    ///Расположение по оси Х 
    /// </summary>
    [JsonProperty("x")]
    public int XPosition { get; set; }

    /// <summary>
    ///Расположение по оси Y 
    /// </summary>
    [JsonProperty("y")]
    public int YPosition { get; set; }

    /// <summary>
    /// Высота
    /// </summary>
    [JsonProperty("height")]
    public int Height { get; set; }

    /// <summary>
    /// Ширина
    /// </summary>
    [JsonProperty("width")]
    public int Width { get; set; }

    /// <summary>
    /// Выравнивание изображения
    /// </summary>
    [JsonProperty("align")]
    [JsonConverter(typeof(StringEnumConverter))]
    public AlignmentEnum ImageAlign;

    /// <summary>
    /// Тип элемента.изображение
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.Image;

    /// <summary>
    /// Constructor values act as "unset" markers that survive JSON deserialization when the
    /// matching keys are absent, because Newtonsoft.Json calls this constructor first and then
    /// overwrites only the properties present in the input.
    /// </summary>
    public ImageConfig()
    {
        Name = string.Empty;
        // -1 marks a position the JSON did not supply, so layout can tell an absent coordinate
        // from an explicit zero at the page edge.
        XPosition = YPosition = -1;
    }

    /// <summary>
    /// Устанавливает дефолтные параметры
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter setter)
    {
        // Only the alignment is filled here; size and position keep whatever the JSON or
        // constructor set, so an image with no alignment ends up centered.
        ImageAlign = setter.AlignmentOrDefault(ImageAlign, AlignmentEnum.Center);
    }
}
