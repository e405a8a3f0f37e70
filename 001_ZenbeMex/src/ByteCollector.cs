/*
 * Collects input bytes into a fixed buffer and passes them to the wrapped IStreamEncoder2 in one
 * ComputeShare call when Finish runs. Until then the update methods only store bytes and return
 * null or 0. Initialize must run first, because it allocates the buffer the update methods write
 * into.
 */
using System;

internal sealed class ByteCollector : ByteTransform2
{
    private readonly IStreamEncoder2 cipher;

    private byte[] buffer;

    private int position;

    public ByteCollector(IStreamEncoder2 cipher)
    {
        this.cipher = cipher;
    }

    internal int Position()
    {
        return position;
    }

    public override string Name
    {
        get
        {
            return cipher.Identifier();
        }
    }

    public override int BlockSize()
    {
        return cipher.Offset();
    }

    public override int OutputSize(int length)
    {
        return cipher.Size();
    }

    public override int GetPadding(int length)
    {
        return 0;
    }

    public override void Initialize(bool forEncryption, ICipherParameters2 parameters)
    {
        // Clears bytes left from a previous run before the encoder is re-initialized. On the first
        // call buffer is still null, so Reset does nothing.
        Reset();
        cipher.Initialize(forEncryption, parameters);
        // Capacity is the encoder's Offset() plus one extra byte when encrypting. With an Offset()
        // of 16, 17 bytes fit for encryption and 16 for decryption.
        buffer = new byte[cipher.Offset() + (forEncryption ? 1 : 0)];
        position = 0;
    }

    public override byte[] Update(byte input)
    {
        ArgumentChecker.efme(position >= buffer.Length, StringTable.cgza(1246043349));
        buffer[position++] = input;
        return null;
    }

    public override int UpdateBlock(byte input, byte[] output, int outOffset)
    {
        ArgumentChecker.efme(position >= buffer.Length, StringTable.cgza(1246043349));
        buffer[position++] = input;
        return 0;
    }

    public override byte[] UpdateRange(byte[] input, int offset, int length)
    {
        // A length below 1 returns before the null check, so UpdateRange(null, 0, 0) is accepted.
        if (length < 1)
        {
            return null;
        }
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246043288));
        }
        ArgumentChecker.efme(length > buffer.Length - position, StringTable.cgza(1246043349));
        Array.Copy(input, offset, buffer, position, length);
        position += length;
        return null;
    }

    public override byte[] Finish()
    {
        // With nothing buffered the encoder is not called and ByteTransform2.eeeu is returned.
        // Either way Reset then zeroes the buffer.
        byte[] result = ((position > 0) ? cipher.ComputeShare(buffer, 0, position) : ByteTransform2.eeeu);
        Reset();
        return result;
    }

    public override byte[] ComputeHash(byte[] input, int offset, int length)
    {
        UpdateRange(input, offset, length);
        return Finish();
    }

    public override void Reset()
    {
        if (buffer != null)
        {
            Array.Clear(buffer, 0, buffer.Length);
            position = 0;
        }
    }
}
