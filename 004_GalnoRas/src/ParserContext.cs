/*
 * Holds the load options, container context, OCR connector and external resource handler that a
 * parse shares, all passed once through the constructor. The setters are private, so these values
 * cannot be replaced after construction. The getters return the stored references as given, and
 * since none are checked, any of them may be null.
 */
using GalnoRas.Parser.Options;

internal sealed class ParserContext
{
    private LoadOptions loadOptions;
    private ContainerContext resourceSource;
    private OcrConnectorBase ocrConnector;
    private ExternalResourceHandler resourceHandler;

    public ParserContext(LoadOptions loadOptions, ContainerContext resourceSource, OcrConnectorBase ocrConnector, ExternalResourceHandler externalResourceHandler)
    {
        SetLoadOptions(loadOptions);
        SetResourceSource(resourceSource);
        SetOcrConnector(ocrConnector);
        SetResourceHandler(externalResourceHandler);
    }

    public LoadOptions LoadOptions() => this.loadOptions;

    private void SetLoadOptions(LoadOptions value) => this.loadOptions = value;

    public ContainerContext ResourceSource() => this.resourceSource;

    private void SetResourceSource(ContainerContext value) => this.resourceSource = value;

    public OcrConnectorBase OcrConnector() => this.ocrConnector;

    private void SetOcrConnector(OcrConnectorBase value) => this.ocrConnector = value;

    public ExternalResourceHandler ResourceHandler() => this.resourceHandler;

    private void SetResourceHandler(ExternalResourceHandler value) => this.resourceHandler = value;
}
