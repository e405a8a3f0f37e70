/*
 * Deserializes template configuration JSON, passing the reader list and generation result to
 * ConfigJsonConverter and adding a font style converter.
 */
using System.Collections.Generic;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Readers.JSON;
using Newtonsoft.Json;

internal sealed class TemplateConfigLoader
{
	/// <summary>
	/// Shared with every converter created by Deserialize, not copied.
	/// </summary>
	private List<BaseJsonReader> readers;

	internal TemplateConfigLoader(List<BaseJsonReader> readers)
	{
		this.readers = readers;
	}

	internal TemplateConfig Deserialize(string json, GenerationResult generationResult)
	{
		TemplateConfig templateConfig = JsonConvert.DeserializeObject<TemplateConfig>(json, new JsonConverter[] { new ConfigJsonConverter(generationResult, readers), new FontStyleConverter() });
		return templateConfig;
	}
}
