/*
 * Walks a byte table one position at a time as a resolver that passes the next step to a
 * ChunkSink. The constructor fixes the decoder, the text parser and the current offset. The main
 * method reads the byte at that offset, decodes it to text, and installs either a FormatDetector5
 * or another ChunkCursor one byte further on.
 */
using System;
using System.Security;
using System.Text;

internal sealed class ChunkCursor : IResolver
{
    private int index;
    private IBinaryTextParser source;
    private IDecoder stream;
    internal ChunkCursor(IDecoder table, IBinaryTextParser constants, int offset)
    {
        this.SetStream(table);
        this.SetSource(constants);
        this.SetIndex(offset);
    }

    internal int GetIndex()
    {
        return this.index;
    }

    private void SetIndex(int a)
    {
        this.index = a;
    }

    internal IBinaryTextParser GetSource()
    {
        return this.source;
    }

    private void SetSource(IBinaryTextParser constants)
    {
        this.source = constants;
    }

    internal IDecoder GetStream()
    {
        return this.stream;
    }

    private void SetStream(IDecoder table)
    {
        this.stream = table;
    }

    public bool IsOpen()
    {
        return false;
    }

    public bool __ncaa1600ee46adce7961e10b7(ChunkSink a, out string b)
    {
        b = string.Empty;
        if (a == null)
        {
            return false;
        }
        // This is set before the null checks, so every early false return and the end-of-table
        // true return leave the sink holding this DocumentView.
        a.SetReference(new DocumentView(GetStream(), GetSource()));

        if (GetStream() == null)
        {
            return false;
        }

        if (GetSource() == null)
        {
            return false;
        }

        long tableLength;
        if (!GetStream().TryReadLength(out tableLength))
        {
            return false;
        }

        if (tableLength <= 5)
        {
            return false;
        }

        if (tableLength < GetIndex())
        {
            return false;
        }

        // Reaching the end, for example length 10 at offset 10, counts as success with b empty and
        // no further step.
        if (tableLength == GetIndex())
        {
            return true;
        }

        var tableIdAddress = GetIndex();
        byte[] tableIdAsBytes;
        if (GetStream().__n003810c85e413eedabd15f35(tableIdAddress, 1, out tableIdAsBytes) == -1)
        {
            return false;
        }

        if(!GetSource().TryDecode(tableIdAsBytes, out b))
        {
            return false;
        }
        // On a match the sink gets a FormatDetector5 at offset+1; otherwise it gets a new cursor
        // that repeats this step there. For example, offset 3 reads byte 3, and the next step
        // starts at 4.
        if (b.ToLower() == ResourceStrings2.GetString(-923399063))
        {
            a.SetReference(new FormatDetector5(GetStream(), GetSource(), GetIndex() + 1));
        }
        else
        {
            a.SetReference(new ChunkCursor(GetStream(), GetSource(), GetIndex() + 1));
        }
           
        return true;
    }
}
