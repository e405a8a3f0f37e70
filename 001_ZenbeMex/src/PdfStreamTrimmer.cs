/*
 * Cuts a print session's output stream down to the span between the first Header token and an end
 * token found by searching backward. Apply throws FileLoadException when the stream is no longer
 * than the three tokens combined or either search fails; otherwise it passes the start offset to
 * SetCurrentPage, moves the stream there and truncates it EOFMarker.Length bytes past the end
 * match. getEOFTokenIndex prefers EOFMarker and tries the terminators only when EOFMarker is
 * absent but StartXrefSect is present.
 */
using System.IO;

internal sealed class PdfStreamTrimmer : IConsumer<PrintSession>
{
    private static readonly byte[] Header;

    private static readonly byte[] StartXrefSect;

    private static readonly byte[] EOFMarker;

    private static readonly byte[][] terminators;

    static PdfStreamTrimmer()
    {
        Header = new byte[] { 37, 80, 68, 70, 45 };
        StartXrefSect = new byte[] { 115, 116, 97, 114, 116, 120, 114, 101, 102 };
        EOFMarker = new byte[] { 37, 37, 69, 79, 70 };
        terminators = new byte[][]
        {
            new byte[] { 37, 37, 69, 79 },
            new byte[] { 37, 69, 79, 70 },
            new byte[] { 37, 37, 69 }
        };
    }

    public void Apply(PrintSession file)
    {
        bool flag = file.GetOutputStream().Length > Header.Length + EOFMarker.Length + StartXrefSect.Length;
        long documentStart = flag ? getStreamStartingTokenIndex(file.GetOutputStream(), Header, forward: true) : (-1L);
        bool flag2 = flag && documentStart != -1;
        long offsetOfDocumentEnd = ((flag && flag2) ? getEOFTokenIndex(file.GetOutputStream()) : (-1L));
        if (!flag || !flag2 || offsetOfDocumentEnd == -1)
        {
            throw new FileLoadException(StringTable2.Lookup(-2077025860));
        }
        file.SetCurrentPage((int)documentStart);
        file.GetOutputStream().Position = documentStart;
        file.GetOutputStream().SetLength(offsetOfDocumentEnd + EOFMarker.Length);
    }

    private static long getEOFTokenIndex(System.IO.Stream stream)
    {
        long streamStartingTokenIndex = getStreamStartingTokenIndex(stream, EOFMarker, forward: false);
        if (streamStartingTokenIndex == -1 && getStreamStartingTokenIndex(stream, StartXrefSect, forward: false) == -1)
        {
            return -1L;
        }
        // Tries each terminator in order and stops at the first one found; if none matches, -1 is
        // returned.
        for (int i = 0; streamStartingTokenIndex == -1 && i < terminators.Length; streamStartingTokenIndex = getStreamStartingTokenIndex(stream, terminators[i], forward: false), i++)
        {
        }
        return streamStartingTokenIndex;
    }

    private static long getStreamStartingTokenIndex(System.IO.Stream stream, SpanView<byte> tokenBytes, bool forward)
    {
        byte[] array = new byte[tokenBytes.Length()];
        bool flag = false;
        int num = (forward ? 1 : (-1));
        // value is the position at which the search gives up without a match.
        long value = (forward ? (stream.Length - tokenBytes.Length()) : (tokenBytes.Length() - 1));
        stream.Position = (forward ? 0L : (stream.Length - tokenBytes.Length()));
        do
        {
            stream.Read(array, 0, array.Length);
            if (FontResolver.SequenceEquals(tokenBytes, array))
            {
                flag = true;
            }
            // Reading leaves the position one token length ahead, so stepping back by length minus
            // direction moves the window one byte. Forward with 5 bytes: read at 0 ends at 5, back
            // 4 to 1, a match returns 1 - 1 = 0; backward in 100 bytes: read at 95 ends at 100,
            // back 6 to 94, a match returns 95.
            stream.Position -= tokenBytes.Length() - num;
        }
        while (!flag && stream.Position != value);
        if (!flag)
        {
            return -1L;
        }
        return stream.Position - num;
    }
}
