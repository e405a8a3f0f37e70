/*
 * Contract for getting and setting text, writing bytes, reading them back as an array, checking a
 * buffer and flushing.
 */
using System;

[li]
internal interface ITextBuffer
{
    string GetText();

    void SetText(bool fArray, IEquatable encoding);

    void Write(byte value);

    void Write(byte[] buffer, int offset, int count);

    byte[] GetBytes();

    bool Check(byte[] buffer);

    void Flush();
}
