/*
 * Finds the template page for a scanned image. It recognizes the image with the configured barcode
 * template and takes the answer of the element named "#". That answer serves as the batch id for
 * looking up a stored record. The record's template JSON is then parsed, and its first page is
 * returned.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.OMR.Api;
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Model;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;

internal sealed class TemplatePageProvider : PageSourceBase
{
    private ColumnProvider configuration;
    private List<PluginContent> pluginContents;

    internal TemplatePageProvider(ColumnProvider configuration, List<PluginContent> pluginContents)
    {
        this.configuration = configuration;
        this.pluginContents = pluginContents;
    }

    public OmrPage GetPage(PageRequest request)
    {
        if (configuration == null)
        {
            throw new InvalidConfigurationException("Plugin: Can not get any configuration to use");
        }

        PageResources resources = request as PageResources;
        if (resources == null)
        {
            throw new InvalidConfigurationException("Plugin: Only TiffFileSource are supported");
        }

        // Despite the variable's name, this value is passed to FindRecord as a batch id.
        string md5 = ReadBarcodeValue(resources.imageStream);
        if (string.IsNullOrWhiteSpace(md5))
        {
            throw new InvalidConfigurationException("Plugin: Failed to find md5 of document used during generation.");
        }

        BatchRecord record = configuration.FindRecord(md5);
        TemplateDocument template = ResultsSerializer.FromJson(record.OmrTemplate, pluginContents);
        // Only the first page of the parsed template is used.
        return template.Pages[0];
    }

    private string ReadBarcodeValue(Stream stream)
    {
        // Rewinding before recognition reads the image from the start. Rewinding afterwards leaves
        // the stream ready for the caller's own recognition pass.
        stream.Seek(0, SeekOrigin.Begin);
        string barcode = configuration.GetBarcode();
        var processor = new TemplateProcessor(barcode, null, pluginContents, FormValidationLogic.Ignore);
        RecognitionResult result = processor.Recognize(stream, -100);
        // If no element named "#" exists, the value is null, and GetPage rejects it.
        var element = result.OmrElements.FirstOrDefault(i => "#".Equals(i.QuestionName));
        string barcodeValue = element?.GetAnswer();
        stream.Seek(0, SeekOrigin.Begin);
        return barcodeValue;
    }
}
