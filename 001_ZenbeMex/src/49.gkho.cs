/*
 * Extends IByteBuffer2 with stream and slot-indexed writes, slot-indexed reads, Close, and a Clone
 * that returns an IByteBuffer2.
 */
using System.IO;
using ZenbeMex.Drawing;

internal interface IStreamBuffer2 : IByteBuffer2
{
    void Write(Stream stream);
    
    void Write();
    
    void Read2();

    void Write(int slot);

    void Flush3();

    void Close();

    IByteBuffer2 Clone();

    byte[] Read(int slot);
}
