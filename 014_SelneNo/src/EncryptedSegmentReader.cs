/*
 * Decrypts a segment of input bytes as the base scanner advances and returns them through
 * GetResult. ApplyStackValue opens the segment with a buffer of bufferSize bytes. AdvanceCounter
 * then passes each byte through the cipher until the segment length is exceeded, at which point
 * the byte must be one of the separators. NotifyOwner copies the buffer into result without a
 * leading count taken from the owner. ResetState clears result and buffer and creates a new cipher
 * instance before the base reset.
 */
using System;
using System.Text;

internal sealed class EncryptedSegmentReader : ExceptionWrappingBase, ICodecSink {
    byte[] result;

    ByteBuffer4 buffer;

    StreamCipher2 cipher;

    byte[] separators = { 32, 10 };

    int bufferSize;

    int position;

    bool decrypting;

    /// <summary>
    /// The pattern arrays hold the ASCII bytes of table strings and are assigned to fields declared
    /// by the base class.
    /// </summary>
    public EncryptedSegmentReader(CodecOptions a, ExceptionWrappingBase dataReader) : base(a, dataReader) {
        SetComplete(true);
        secondaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879101)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879079)), Encoding.ASCII.GetBytes(StringTable.GetString(1522883036)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522883029))
        };

        primaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879081)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879058)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879047)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879048)), Encoding.ASCII.GetBytes(StringTable.GetString(1522882995)), Encoding.ASCII.GetBytes(StringTable.GetString(1522882981)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522883015)), Encoding.ASCII.GetBytes(StringTable.GetString(1522883017)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879037)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879322))
        };
    }

    public byte[] GetResult() {
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetPosition() {
        return position;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPosition(int value) {
        position = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetBufferSize() {
        return bufferSize;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetBufferSize(int value) {
        bufferSize = value;
    }

    public override void ResetState() {
        result = null;
        buffer = null;
        cipher = new StreamCipher2(StreamCipher2.CipherVariant.Alternate);
        base.ResetState();
    }

    protected override void AdvanceCounter(int index) {
        var num = GetBufferSize();
        // Bytes are counted from matchStart. With matchStart 100 and bufferSize 4, indexes 100 to
        // 103 are decrypted. Index 104 (count 5) turns decryption off before it could be written,
        // and it must be a byte from separators or StreamException is thrown.
        if (index - matchStart + 1 > num) {
            decrypting = false;
            if (Array.IndexOf(separators, input[index]) == -1) {
                throw new StreamException(string.Format(StringTable.GetString(1522879017), index));
            }
        }

        if (decrypting) {
            var b = cipher.Decrypt(input[index]);
            buffer.WriteByte(b);
        }

        base.AdvanceCounter(index);
    }

    protected override void ApplyStackValue() {
        base.ApplyStackValue();
        buffer = new ByteBuffer4(GetBufferSize());
        decrypting = true;
    }

    protected override void NotifyOwner() {
        // Drops the first GetCompressionLevel() bytes written. Example: 20 bytes written with a
        // level of 4 give a 16-byte result copied from buffer index 4. A level above the written
        // count makes the array size negative and throws.
        result = new byte[buffer.GetPosition() - GetOwner2().GetCompressionLevel()];
        Array.Copy(buffer.GetBuffer(), GetOwner2().GetCompressionLevel(), result, 0, buffer.GetPosition() - GetOwner2().GetCompressionLevel());
        base.NotifyOwner();
    }
}
