/*
 * Holds four mutable barcode output settings: an enabled flag, a scale factor, an Aspose
 * BarCodeBuilder and a SignatureStreamBase encoder, each with a plain getter and setter.
 */
using Aspose.BarCode;
using GalnoRas.Signature.Domain;

internal sealed class BarcodeSettings
{
    /// <summary>
    /// Until a setter runs, the flag is false, the scale 0.0 and both references null; no setter
    /// checks its value.
    /// </summary>
    private bool enabled;
    private double scale;
    private BarCodeBuilder builder;
    private SignatureStreamBase encoder;

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public double GetScale()
    {
        return this.scale;
    }

    public void SetScale(double value)
    {
        this.scale = value;
    }

    public BarCodeBuilder GetBuilder()
    {
        return this.builder;
    }

    public void SetBuilder(BarCodeBuilder value)
    {
        this.builder = value;
    }

    public SignatureStreamBase GetEncoder()
    {
        return this.encoder;
    }

    public void SetEncoder(SignatureStreamBase value)
    {
        this.encoder = value;
    }
}
