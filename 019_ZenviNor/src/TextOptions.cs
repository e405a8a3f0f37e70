/*
 * Carries text-loading settings: a content string, a flag for detecting the encoding, and an
 * Encoding. A new instance has detection on and UTF-8 set, while the content stays null until it
 * is set.
 */
using System.Text;

internal sealed class TextOptions : ImageBase
{
    private string m_content;
    private bool m_detectEncoding;
    private Encoding m_encoding;

    public TextOptions()
    {
        SetDetectEncoding(true);
        SetEncoding(Encoding.UTF8);
    }

    public string GetContent()
    {
        return m_content;
    }

    public void SetContent(string value)
    {
        m_content = value;
    }

    public bool GetDetectEncoding()
    {
        return m_detectEncoding;
    }

    public void SetDetectEncoding(bool value)
    {
        m_detectEncoding = value;
    }

    public Encoding GetEncoding()
    {
        return m_encoding;
    }

    public void SetEncoding(Encoding value)
    {
        m_encoding = value;
    }
}
