/*
 * Holds data for one barcode element: its name, question name, bounding box, barcode type,
 * optional QR version, sort weight and answer, and formats question and answer as one CSV line.
 * The constructor sets everything except the answer and sort weight, so GetAnswer and GetCsv see a
 * null answer until SetAnswerValue is called.
 */
using Aspose.OMR.Model;
using Aspose.OMR.Model.Elementary;
using Aspose.OMR.Generation.Config.Enums;

internal sealed class BarcodeElement : IOmrElement
{
    private string _name;
    private string _questionName;
    private BoundingBox _boundingBox;
    private BarcodeType _barcodeType;
    private QRVersion? _qrVersion;
    private string _answer;
    /// <summary>
    /// Stays 50 unless the SortWeight setter changes it.
    /// </summary>
    private int _sortWeight = 50;

    public string QuestionName
    {
        get { return this._questionName; }
        set { this._questionName = value; }
    }

    public BoundingBox GetBoundingBox()
    {
        return this._boundingBox;
    }

    public void SetBoundingBox(BoundingBox boundingBox)
    {
        this._boundingBox = boundingBox;
    }

    public BarcodeType GetBarcodeType()
    {
        return this._barcodeType;
    }

    public void SetBarcodeType(BarcodeType barcodeType)
    {
        this._barcodeType = barcodeType;
    }

    public QRVersion? GetQrVersion()
    {
        return this._qrVersion;
    }

    public void SetQrVersion(QRVersion? comp)
    {
        this._qrVersion = comp;
    }

    public string GetAnswerValue()
    {
        return this._answer;
    }

    public void SetAnswerValue(string value)
    {
        this._answer = value;
    }
    public int SortWeight
    {
        get
        {
            return _sortWeight;
        }
        set
        {
            _sortWeight = value;
        }
    }

    public BarcodeElement(string name, string questionName, BarcodeType type, QRVersion? size, BoundingBox boundingBox)
    {
        this._name = name;
        this.QuestionName = questionName;
        this.SetBarcodeType(type);
        this.SetQrVersion(size);
        this.SetBoundingBox(boundingBox);
    }

    public string GetAnswer()
    {
        return this.GetAnswerValue();
    }

    public string GetCsv()
    {
        var sb = new System.Text.StringBuilder();

        // The delimiter follows the current culture's list separator, so the same data gives a
        // comma in en-US and a semicolon in de-DE.
        var delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        var quoteOption = StringResolver.Lookup(-1098466941);

        // The line is question name, delimiter, quote, answer, quote; a null answer appends
        // nothing, leaving two quote strings side by side.
        sb.Append(this.QuestionName);
        sb.Append(delimiter);
        // The answer is wrapped in quote marks, and quote marks inside the answer are doubled.
        var answer = this.GetAnswer();
        // Doubling is skipped for a null or empty quote string, since string.Replace throws on an
        // empty search value.
        if (answer != null && !string.IsNullOrEmpty(quoteOption))
        {
            answer = answer.Replace(quoteOption, quoteOption + quoteOption);
        }
        sb.Append(quoteOption);
        sb.Append(answer);
        sb.Append(quoteOption);

        return sb.ToString();
    }

    public string GetName()
    {
        return _name;
    }
}
