/*
 * Checks whether a stream begins with an expected marker text and hands it on through
 * GetHandle().SetResult. An empty stream gets a FailureResponse, a match gets a TextLineReader,
 * and anything else gets a ControlCodeParser.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

internal sealed class HeaderProbe : CodecBase3
{
    #region Methods
    public override void Serialize(BufferedStream bufferedStream)
    {
        StringBuilder str = new StringBuilder();
        int currentByte, i;
        string MAGIC_NUMBER_STRING = ResourceStrings2.GetString(-922793383);
        int maxLength = MAGIC_NUMBER_STRING.Length;
        currentByte = bufferedStream.ReadByte();
        if (currentByte == -1)
        {
            GetHandle().SetResult(new FailureResponse(GetHandle(), false));
            return;
        }
        // Reads at most as many bytes as the marker has characters; after the loop, currentByte
        // holds one byte of lookahead, or -1 if the stream ended.
        while (currentByte != -1 && maxLength > 0)
        {
            maxLength--;
            str.Append((char)currentByte);
            currentByte = bufferedStream.ReadByte();
        }
        if (string.Compare(MAGIC_NUMBER_STRING, str.ToString(), StringComparison.Ordinal) == 0)
        {
            GetHandle().SetResult(new TextLineReader(GetHandle(), currentByte));
            return;
        }
        // On a mismatch the consumed bytes are replayed: '@', then the bytes read, then the
        // lookahead byte. With a 4-character marker and stream bytes b1..b6, the parser gets '@',
        // b1, b2, b3, b4, b5.
        List<byte> magicNumberBytes = new List<byte>();
        magicNumberBytes.Add((byte)'@');
        string tmpS = str.ToString();
        for (i = 0; i < tmpS.Length; i++)
        {
            char t = tmpS[i];
            magicNumberBytes.Add((byte)t);
        }
        if (currentByte != -1)
        {
            magicNumberBytes.Add((byte)currentByte);
        }
        GetHandle().SetResult(new ControlCodeParser(GetHandle(), magicNumberBytes.ToArray()));
    }
    #endregion

    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        return false;
    }
    #endregion
}
