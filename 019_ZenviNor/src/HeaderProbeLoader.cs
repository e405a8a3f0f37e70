using System.IO;
using System.Text;

/// <summary>
/// Probes the stream header and queues the matching reader.
/// </summary>
internal sealed class HeaderProbeLoader : CodecBase3
{
    #region properties

    /// <summary>
    /// Gets a value indicating whether reading is attempted.
    /// </summary>
    /// <value>
    /// Always <c>false</c>.
    /// </value>
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead() => false;

    #endregion

    #region methods

    /// <summary>
    /// Reads the stream header and queues the reader that matches it.
    /// </summary>
    /// <param name="strmWriter">The input stream.</param>
    public override void Serialize(BufferedStream strmWriter)
    {
        int num, i;
        var builder = new StringBuilder();
        int remaining;
        // The header is compared with this string, so at most its length in bytes is read.
        string magic = ResourceStrings2.GetString(-922789205);

        remaining = magic.Length;

        // An empty stream queues a failure and reads nothing more.
        num = strmWriter.ReadByte();

        if (num == -1)
        {
            this.GetHandle().Enqueue(new FailureResponse(this.GetHandle(), false));
            return;
        }

        // Each pass reads one byte ahead, so one byte past the collected header is consumed; on a
        // mismatch it is handed on after the header bytes.
        while (num != -1 && remaining > 0)
        {
            remaining--;
            builder.Append((char)num);
            num = strmWriter.ReadByte();
        }

        // A header equal to the string also queues a failure, the same as an empty stream.
        if (string.Compare(magic, builder.ToString(), System.StringComparison.Ordinal) == 0)
        {
            this.GetHandle().Enqueue(new FailureResponse(this.GetHandle(), false));
            return;
        }

        var list = new System.Collections.Generic.List<byte>();

        // 0x1A goes first, ahead of the header bytes handed to ControlCodeParser.
        list.Add((byte)0x1A);

        string str = builder.ToString();
        // Every char came from a single byte, so casting it back to byte gives the original value.
        for (i = 0; i < str.Length; i++)
        {
            char ch = str[i];
            list.Add((byte)ch);
        }

        if (num != -1)
        {
            list.Add((byte)num);
        }

        this.GetHandle().Enqueue(new ControlCodeParser(this.GetHandle(), list.ToArray()));
    }
    #endregion
}
