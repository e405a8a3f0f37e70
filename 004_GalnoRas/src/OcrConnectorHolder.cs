/*
 * Holds one OCR connector; GetOcrConnector returns null until SetOcrConnector is called, and each
 * later set replaces the previous connector.
 */
using GalnoRas.Search.Options;

internal sealed class OcrConnectorHolder
{
    private IOcrConnector ocrConnector;

    public void SetOcrConnector(IOcrConnector ocrConnector)
    {
        this.ocrConnector = ocrConnector;
    }

    public IOcrConnector GetOcrConnector()
    {
        return this.ocrConnector;
    }
}
