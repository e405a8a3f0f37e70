/*
 * Holds font data as Base64 text together with a label. OpenStream decodes the whole text into a
 * new MemoryStream on every call, and Exists reports whether any text is set.
 */
using System;
using System.IO;

internal sealed class Base64Source : FontDataSource
{
    private string encodedData;
    private string label;

    public Base64Source()
    {
    }

    public string GetEncodedData()
    {
        return encodedData;
    }

    public void SetEncodedData(string value)
    {
        encodedData = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public override Stream OpenStream()
    {
        // Convert.FromBase64String throws FormatException when the text is not valid Base64, and
        // ArgumentNullException when no text was set.
        return new MemoryStream(Convert.FromBase64String(GetEncodedData()));
    }

    public override int GetLength()
    {
        return GetEncodedData().Length;
    }

    public override bool Exists()
    {
        return !string.IsNullOrEmpty(GetEncodedData());
    }
}
