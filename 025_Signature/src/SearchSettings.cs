using System.IO;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

using GalnoRas.Signature.Options;

using Aspose.BarCode.BarCodeRecognition;

/// <summary>
/// The search settings
/// </summary>
internal sealed class SearchSettings
{
    Stream stream;
    SearchOptions options;
    PageFinder barcodeSettings;
    BaseDecodeType[] barcodeTypes;
    string text;
    TextMatchType textMatch;
    IDataEncryption encryption;
    
    /// <summary>
    /// Gets or sets the input stream.
    /// </summary>
    /// <value>
    /// The input stream.
    /// </value>
    public Stream InputStream
    {
        get { return stream; }
        set { stream = value; }
    }

    /// <summary>
    /// Gets or sets the search options.
    /// </summary>
    /// <value>
    /// The search options.
    /// </value>
    public SearchOptions SearchOptions
    {
        get { return options; }
        set { options = value; }
    }

    /// <summary>
    /// Gets or sets the barcode settings.
    /// </summary>
    /// <value>
    /// The barcode settings.
    /// </value>
    public PageFinder BarcodeSettings
    {
        get { return barcodeSettings; }
        set { barcodeSettings = value; }
    }

    /// <summary>
    /// Gets or sets the decode types.
    /// </summary>
    /// <value>
    /// The decode types.
    /// </value>
    public BaseDecodeType[] DecodeTypes
    {
        get { return barcodeTypes; }
        set { barcodeTypes = value; }
    }

    /// <summary>
    /// Gets or sets the search text.
    /// </summary>
    /// <value>
    /// The search text.
    /// </value>
    public string SearchText
    {
        get { return text; }
        set { text = value; }
    }

    /// <summary>
    /// Gets or sets the type of the match.
    /// </summary>
    /// <value>
    /// The type of the match.
    /// </value>
    public TextMatchType TextMatchType
    {
        get { return textMatch; }
        set { textMatch = value; }
    }

    /// <summary>
    /// Gets or sets the data encryption.
    /// </summary>
    /// <value>
    /// The data encryption.
    /// </value>
    public IDataEncryption DataEncryption
    {
        get { return encryption; }
        set { encryption = value; }
    }
}
