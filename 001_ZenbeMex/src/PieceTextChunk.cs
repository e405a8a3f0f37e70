/*
 * Holds a run of characters from one piece, with its position in that piece and its starting file
 * offset. It maps a character index to a character position and to a file offset, stepping two
 * bytes per character for Unicode pieces and one byte otherwise.
 */
using System;

internal sealed class PieceTextChunk
{
    private readonly char[] chars;
    private readonly PiecePosition position;
    private readonly int startFileOffset;

    internal PieceTextChunk(char[] chars, PiecePosition position, int startFileOffset)
    {
        this.chars = chars;
        this.position = position;
        this.startFileOffset = startFileOffset;
    }

    /// <summary>
    /// Copies characters [start, end) of the source and can add a trailing carriage return, which
    /// also counts toward GetEndFileOffset. Example: a Unicode source at piece offset 10 and file
    /// offset 100, with start 3 and end 7, gives 4 characters, piece offset 13 and file offset 106.
    /// </summary>
    internal PieceTextChunk(PieceTextChunk source, int start, int end, bool appendCarriageReturn)
    {
        int length = end - start;
        chars = new char[length + (appendCarriageReturn ? 1 : 0)];
        if (appendCarriageReturn)
        {
            chars[length] = '\r';
        }
        Array.Copy(source.chars, start, chars, 0, length);
        position = new PiecePosition(source.GetPosition().GetPiece(), source.GetPosition().GetOffset() + start);
        startFileOffset = source.GetStartFileOffset() + start * (source.GetPosition().GetPiece().IsUnicode ? 2 : 1);
    }

    internal int GetCpAt(int index)
    {
        return position.GetPiece().GetCpRange().GetStart() + position.GetOffset() + index;
    }

    internal int GetFileOffsetAt(int index)
    {
        return startFileOffset + index * (position.GetPiece().IsUnicode ? 2 : 1);
    }

    internal char[] GetChars()
    {
        return chars;
    }

    internal PiecePosition GetPosition()
    {
        return position;
    }

    internal int GetStartFileOffset()
    {
        return startFileOffset;
    }

    internal int GetEndFileOffset()
    {
        return GetFileOffsetAt(chars.Length);
    }

    internal int GetStartCp()
    {
        return GetCpAt(0);
    }

    internal bool IsUnicode()
    {
        return position.GetPiece().IsUnicode;
    }

    /// <summary>
    /// An empty chunk makes this throw IndexOutOfRangeException.
    /// </summary>
    internal char GetLastChar()
    {
        return chars[chars.Length - 1];
    }
}
