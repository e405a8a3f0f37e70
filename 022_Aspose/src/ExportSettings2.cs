/*
 * Mutable struct bundling a System.Drawing image, an adc encoder and GDI+ encoder parameters;
 * assigning it copies the three references, so setters on a copy leave the original unchanged.
 */
using System.Drawing.Imaging;
using System.Drawing;

internal struct ExportSettings2
{
    private System.Drawing.Image image;

    private adc encoder;

    private System.Drawing.Imaging.EncoderParameters encoderParameters;

    public System.Drawing.Image Image
    {
        get { return this.image; }
        set { this.image = value; }
    }

    public adc Encoder
    {
        get { return this.encoder; }
        set { this.encoder = value; }
    }

    public System.Drawing.Imaging.EncoderParameters EncoderParameters
    {
        get { return this.encoderParameters; }
        set { this.encoderParameters = value; }
    }
}
