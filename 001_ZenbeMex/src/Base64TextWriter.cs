/*
 * Writes a data block as text framed by "-----BEGIN type-----" and "-----END type-----" lines.
 * Optional "name: value" header lines come next, followed by a blank line, then the bytes returned
 * by Base64Codec.cwqx, split into 64-character lines. Write pulls the block from an
 * IContextProvider2. GetOutputLength predicts from the same block how many characters Write
 * produces, so the two must change together. Disposing this object also disposes the wrapped
 * TextWriter.
 */
using System;
using System.IO;

internal class Base64TextWriter : IDisposable
{
    public void Dispose()
    {
        this.Dispose3(true);
        System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose3(bool disposing)
    {
        if (disposing)
        {
            this.writer.Dispose();
        }
    }

    /// <summary>
    /// A null writer throws at once. The platform newline length is cached because GetOutputLength
    /// counts one newline per written line.
    /// </summary>
    public Base64TextWriter(TextWriter writer)
    {
        this.writer = (writer ?? throw new ArgumentNullException("writer"));
        this.newLineLength = Environment.NewLine.Length;
    }

    public TextWriter GetWriter()
    {
        return this.writer;
    }

    /// <summary>
    /// The frame lines hold 11+5 and 9+5 literal characters, two type names and two newlines,
    /// giving 2*(len+10+nl)+6+4. Each header adds name+2+value+newline, plus one blank line when
    /// any header exists. The payload is 4 chars per started 3 bytes plus one newline per started
    /// 64-char line. Example: 100 bytes give (102/3)*4 = 136 chars on 3 lines.
    /// </summary>
    public int GetOutputLength(doq item)
    {
        int num = 2 * (item.attg().Length + 10 + this.newLineLength) + 6 + 4;
        if (item.atth().Count > 0)
        {
            foreach (kll header in item.atth())
            {
                num += header.cjei().Length + 2 + header.cjej().Length + this.newLineLength;
            }
            num += this.newLineLength;
        }
        int num2 = (item.atti().Length + 2) / 3 * 4;
        num += num2 + (num2 + 64 - 1) / 64 * this.newLineLength;
        return num;
    }

    public void Write(IContextProvider2 provider)
    {
        doq doq = provider.GetContext();
        this.WriteHeader(doq.attg());
        if (doq.atth().Count > 0)
        {
            foreach (kll header in doq.atth())
            {
                this.writer.Write(header.cjei());
                this.writer.Write(": ");
                this.writer.WriteLine(header.cjej());
            }
            this.writer.WriteLine();
        }
        this.WriteEncoded(doq.atti());
        this.WriteFooter(doq.attg());
    }

    private void WriteEncoded(byte[] data)
    {
        data = Base64Codec.cwqx(data);
        int num = 0;
        while (num < data.Length)
        {
            int num2;
            // Copies up to 64 bytes into the buffer as chars; the last line may be shorter, and
            // num2 then holds its real length.
            for (num2 = 0; num2 != this.lineBuffer.Length; num2++)
            {
                if (num + num2 >= data.Length)
                {
                    break;
                }
                this.lineBuffer[num2] = (char)data[num + num2];
            }
            this.writer.WriteLine(this.lineBuffer, 0, num2);
            // Advances by the full buffer length even after a short last line, which just ends the
            // loop; empty data writes no lines at all.
            num += this.lineBuffer.Length;
        }
    }

    private void WriteHeader(string type)
    {
        this.writer.WriteLine("-----BEGIN " + type + "-----");
    }

    private void WriteFooter(string type)
    {
        this.writer.WriteLine("-----END " + type + "-----");
    }

    private readonly TextWriter writer;

    private readonly int newLineLength;

    private readonly char[] lineBuffer = new char[64];
}
