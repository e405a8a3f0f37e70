/*
 * Decoder state with an 8-byte code array and an 8×5 matrix fixed at construction; Rows stays null
 * until assigned.
 */
using System;

internal sealed partial class DecoderState5 {
    public readonly byte[] Codes;
    public readonly Int32[,] Matrix;
    public Int32[][] Rows;
    public Boolean IsCompressed;
    public Boolean HasAlpha;
    public Boolean IsFinal;
    public DecoderState5()
    {
        this.Codes = new Byte[8];
        this.Matrix = new Int32[8, 5];
    }
}
