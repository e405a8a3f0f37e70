/*
 * Holds the load options, a ByteCounter exposed as the format options, an OCR connector and an
 * external resource handler for one conversion. All four are set once in the constructor and only
 * read afterwards, because the setters are private. No argument is checked for null.
 */
using GalnoRas.Parser.Options;

sealed class ConversionContext
{
    private LoadOptions loadOptions;
    private ByteCounter formatOptions;
    private OcrConnectorBase ocrConnector;
    private ExternalResourceHandler externalHandler;

    /// <summary>
    /// Each argument goes through its private setter. The search parameter becomes the value that
    /// GetFormatOptions returns.
    /// </summary>
    public ConversionContext(LoadOptions loadOptions, ByteCounter search, OcrConnectorBase ocr, ExternalResourceHandler handler)
    {
        SetLoadOptions(loadOptions);
        SetFormatOptions(search);
        SetOcrConnector(ocr);
        SetExternalHandler(handler);
    }

    public LoadOptions GetLoadOptions()
    {
        return loadOptions;
    }

    private void SetLoadOptions(LoadOptions value)
    {
        loadOptions = value;
    }

    public ByteCounter GetFormatOptions()
    {
        return formatOptions;
    }

    private void SetFormatOptions(ByteCounter value)
    {
        formatOptions = value;
    }

    public OcrConnectorBase GetOcrConnector()
    {
        return ocrConnector;
    }

    private void SetOcrConnector(OcrConnectorBase value)
    {
        ocrConnector = value;
    }

    public ExternalResourceHandler GetExternalHandler()
    {
        return externalHandler;
    }

    private void SetExternalHandler(ExternalResourceHandler value)
    {
        externalHandler = value;
    }
}
