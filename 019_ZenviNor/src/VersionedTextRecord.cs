/*
 * Serializes a text payload together with a major and minor version byte.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class VersionedTextRecord : Chunk
{
    private string text;

    private byte majorVersion;

    private byte minorVersion;

    public string GetText() => this.text;

    public void SetText(string value)
    {
        this.text = value;
    }

    public byte GetMajorVersion() => this.majorVersion;

    public void SetMajorVersion(byte value)
    {
        this.majorVersion = value;
    }

    public byte GetMinorVersion() => this.minorVersion;

    public void SetMinorVersion(byte value)
    {
        this.minorVersion = value;
    }

    /// <summary>
    /// Writes two fixed strings through the UTF-8 helper, a zero byte, major, minor, two zero
    /// bytes, then the text. text must be non-null, since Encoding.UTF8.GetBytes throws
    /// ArgumentNullException on null. The stream is disposed in finally after its bytes are copied
    /// out.
    /// </summary>
    protected override byte[] GetBytes()
    {
        byte[] result = null;
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(this.text);
        MemoryStream stream = new MemoryStream();
        try
        {
            BinaryStreamHelper helper = new BinaryStreamHelper(System.Text.Encoding.UTF8);
            helper.WriteString(stream, ResourceStrings2.GetString(-923675960));
            helper.WriteString(stream, ResourceStrings2.GetString(-923675920));
            stream.WriteByte(0);
            stream.WriteByte(this.majorVersion);
            stream.WriteByte(this.minorVersion);
            stream.WriteByte(0);
            stream.WriteByte(0);
            helper.WriteString(stream, this.text);
            result = stream.ToArray();
            return result;
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }
}
