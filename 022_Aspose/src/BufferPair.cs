/*
 * Holds two RowBuffer references and a signed flag, all fixed at construction. The constructor
 * throws ArgumentNullException when either buffer is null, so GetFirst and GetSecond never return
 * null, and the pair can't be changed afterwards.
 */
using System;

internal sealed class BufferPair
{
    private readonly bool signed;
    private readonly RowBuffer first;
    private readonly RowBuffer second;

    public BufferPair( bool isSigned, RowBuffer firstBuffer, RowBuffer secondBuffer )
    {
        if (firstBuffer == null)
        {
            throw new ArgumentNullException( StringTable.DecodeString( 2109497957 ) );
        }

        if (secondBuffer == null)
        {
            throw new ArgumentNullException( StringTable.DecodeString( 2109497751 ) );
        }

        signed = isSigned;
        first = firstBuffer;
        second = secondBuffer;
    }

    public bool IsSigned()
    {
        return signed;
    }

    public RowBuffer GetFirst()
    {
        return first;
    }

    public RowBuffer GetSecond()
    {
        return second;
    }
}
