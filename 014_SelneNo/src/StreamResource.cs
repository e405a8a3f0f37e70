/*
 * Keeps a label and Base64 text content and exposes the content as a stream source. OpenStream
 * decodes the text into a new MemoryStream on each call, and availability only checks that the
 * content is non-empty.
 */
using System;

internal sealed class StreamResource : StreamSource2
{
    private string content;

    private string label;

    public string GetContent()
    {
        return this.content;
    }

    public void SetContent(string value)
    {
        this.content = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public override System.IO.Stream OpenStream()
    {
        {
            var bytes = Convert.FromBase64String(this.GetContent());
            return new System.IO.MemoryStream(bytes);
        }
    }

    public override int GetSize()
    {
        {
            // Counts Base64 characters, not decoded bytes; 8 characters decode to at most 6 bytes.
            return this.GetContent().Length;
        }
    }

    public override bool IsAvailable()
    {
        return !string.IsNullOrEmpty(this.GetContent());
    }
}
