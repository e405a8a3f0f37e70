using System;
using System.IO;

[Configuration(FormatKind.Serializable)]
internal sealed class ExportRequest
{
    private string fileName;
    private Stream inputStream;
    private Stream outputStream;
    private string label;
    private bool isEnabled;
    private FontStoreTypeCode options;

    public ExportRequest()
    {
    }

    [Serialized]
    public string FileName
    {
        get { return this.fileName; }
        internal set { this.fileName = value; }
    }

    [Serialized]
    public Stream InputStream
    {
        get { return this.inputStream; }
        internal set { this.inputStream = value; }
    }

    [Serialized]
    public Stream OutputStream
    {
        get { return this.outputStream; }
        set { this.outputStream = value; }
    }

    [Serialized]
    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }

    [Serialized]
    public bool IsEnabled
    {
        get { return this.isEnabled; }
        set { this.isEnabled = value; }
    }

    [Serialized]
    public FontStoreTypeCode Options
    {
        get { return this.options; }
        set { this.options = value; }
    }
}
