/*
 * Turns JSON objects into the matching config class while a template is read. ReadJson loads the
 * object and takes the concrete class from a type-name field, not from the type the serializer
 * asked for. It asks any extra readers first, then falls back to the ConfigType enum, and then
 * lets the serializer fill the new instance's properties. An unknown type name adds a warning to
 * the shared generation result and yields null. Writing throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Readers.JSON;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal sealed class ConfigJsonConverter : JsonConverter
{
    private List<BaseJsonReader> _readers;

    private readonly GenerationResult _generationResult;

    internal ConfigJsonConverter(GenerationResult generationResult, List<BaseJsonReader> readers)
    {
        _generationResult = generationResult;
        _readers = readers;
    }

    private GenerationResult GetGenerationResult()
    {
        return _generationResult;
    }

    public override bool CanConvert(Type objectType)
    {
        // Populate below uses the same serializer, so nested values typed as BaseConfig or a
        // subclass also pass through this converter.
        return typeof(BaseConfig).IsAssignableFrom(objectType);
    }

    public override object ReadJson(JsonReader reader, Type type, object existingValue, JsonSerializer serializer)
    {
        JObject jObject = JObject.Load(reader);
        BaseConfig config = GetConfig(type, jObject);

        // JObject.Load has already consumed the whole object, so returning null skips it without
        // leaving the reader partway through it.
        if (config == null)
        {
            return config;
        }

        // Properties are filled onto the instance already chosen, from a fresh reader over the
        // loaded JObject. This also applies to configs that an extra reader returned.
        serializer.Populate(jObject.CreateReader(), config);
        return config;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    private BaseConfig GetConfig(Type configType, JObject jObject)
    {
        string configType2 = jObject[StringResolver.Lookup(-1098457354)].Value<string>();
        // Extra readers are tried before the built-in names, so they can take over a built-in type
        // name. The first reader that both accepts the name and reads it successfully wins.
        if (TryReadWithAdditionalReaders(configType2, jObject, out var result))
        {
            return result;
        }

        // The parse ignores case, so "grid" and "Grid" both give GridConfig. Enum.TryParse also
        // accepts numeric strings, and a number that matches no case below reaches the default
        // branch and throws.
        if (!Enum.TryParse<ConfigType>(configType2, ignoreCase: true, out var result2))
        {
            CreateWarning(configType2);
            return null;
        }

        switch (result2)
        {
            case ConfigType.Template: return new TemplateConfig();
            case ConfigType.Grid: return new GridConfig();
            case ConfigType.Page: return new PageConfig();
            case ConfigType.Text: return new TextConfig();
            case ConfigType.AnswerSheet: return new AnswerSheetConfig();
            case ConfigType.Table: return new TableConfig();
            case ConfigType.Barcode: return new BarcodeConfig();
            case ConfigType.Block: return new BlockConfig();
            case ConfigType.ChoiceBox: return new ChoiceBoxConfig();
            case ConfigType.Container: return new ContainerConfig();
            case ConfigType.Image: return new ImageConfig();
            case ConfigType.Paragraph: return new ParagraphConfig();
            case ConfigType.WriteIn: return new WriteInConfig();
            case ConfigType.EmptyLine: return new EmptyLineConfig();
            case ConfigType.Question: return new QuestionConfig();
            case ConfigType.TableTitle: return new TableTitleConfig();
            // Two enum values map to ContentConfig, and two others (TableHeader and Header) map to
            // TableHeaderConfig.
            case ConfigType.Content:
            case ConfigType.Column:
                return new ContentConfig();
            case ConfigType.TableAnswer: return new TableAnswerConfig();
            case ConfigType.TableHeader:
            case ConfigType.Header:
                return new TableHeaderConfig();
            case ConfigType.Answer: return new AnswerConfig();
            case ConfigType.VerticalChoiceBox: return new VerticalChoiceBoxConfig();
            case ConfigType.InputGroup: return new InputGroup();
            case ConfigType.CustomAnswerSheet: return new CustomAnswerSheetConfig();
            case ConfigType.CustomRow: return new CustomRowConfig();
            case ConfigType.BubbleArray: return new BubbleArrayConfig();
            case ConfigType.ScoreGroup: return new ScoreGroupConfig();
            case ConfigType.ScoreQuestion: return new ScoreQuestionConfig();
            case ConfigType.ScoreHeader: return new ScoreHeaderConfig();
            case ConfigType.ScoreAnswer: return new ScoreAnswerConfig();
            case ConfigType.CustomTrigger: return new CustomTriggerConfig();
            case ConfigType.CheckBox: return new CheckBoxConfig();
            case ConfigType.TableContent: return new TableContentConfig();
            case ConfigType.CompositeGrid: return new CompositeGridConfig();
            case ConfigType.PositionedBlock: return new PositionedBlockConfig();
            case ConfigType.ChoiceBoxAnswer: return new ChoiceBoxAnswerConfig();
            // An enum member that has no case here throws instead of producing a warning.
            default: throw new NotSupportedException();
        }
    }

    private bool TryReadWithAdditionalReaders(string configType, JObject jsonObject, out BaseConfig config)
    {
        // Config is set to null first so the out parameter is assigned on every return path.
        config = null;

        if (_readers == null || _readers.Count == 0)
        {
            return false;
        }

        foreach (BaseJsonReader reader in _readers)
        {
            if (reader.IsReadable(configType) && reader.Read(jsonObject, out config))
            {
                return true;
            }
        }

        return false;
    }

    private void CreateWarning(string configType)
    {
        // The warning text is the type name placed between two looked-up strings. It is added to
        // the Warnings list of the generation result shared with the caller.
        GetGenerationResult().Warnings.Add(StringResolver.Lookup(-1098457405) + configType + StringResolver.Lookup(-1098450982));
    }
}
