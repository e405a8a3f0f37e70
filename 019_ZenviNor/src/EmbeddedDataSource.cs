/*
 * Keeps an embedded payload as base64 text and serves it as a stream source: GetStream decodes the
 * whole string into a new in-memory stream on each call, while GetLength and HasData look only at
 * the encoded text.
 */
using System;
using System.IO;

internal sealed class EmbeddedDataSource : StreamSource3
{
    private string base64Data;
    private string fileName;

    public string GetBase64Data()
    {
        return base64Data;
    }

    public void SetBase64Data(string value)
    {
        base64Data = value;
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void SetFileName(string value)
    {
        fileName = value;
    }

    public override Stream GetStream()
    {
        return new MemoryStream(Convert.FromBase64String(GetBase64Data()));
    }

    public override int GetLength()
    {
        // Counts base64 characters, not decoded bytes; for example, 8 characters decode to at most
        // 6 bytes.
        return GetBase64Data().Length;
    }

    public override bool HasData()
    {
        return !string.IsNullOrEmpty(GetBase64Data());
    }
}
