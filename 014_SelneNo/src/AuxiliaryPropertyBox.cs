/*
 * Parses an auxC property box: after the base header it reads a type string, then copies every
 * remaining byte of the box into AuxiliaryData, one 8-bit read at a time.
 */
using System;

internal sealed class AuxiliaryPropertyBox : FlaggedBlock
{
    public string AuxiliaryType;

    public byte[] AuxiliaryData;

    public AuxiliaryPropertyBox(BitReader4 reader, ulong size) : 			
		base(reader, BlockKind.auxC, size)
    {
        this.AuxiliaryType = reader.ReadString();
        // Checked before the subtraction below so that the unsigned size cannot wrap around to a
        // huge payload length.
        if (size < (ulong)this.AuxiliaryType.Length + (ulong)12)
        {
            throw new InvalidOperationException("auxC box size is smaller than its header.");
        }

        // Payload length is the size minus the type string's character count and 12; e.g. size 40
        // with a 10-character type leaves 18 data bytes.
        ulong num = size - (ulong)this.AuxiliaryType.Length - (long)12;
        this.AuxiliaryData = new byte[num];
        for (ulong i = (ulong)0; i < num; i += (long)1)
        {
            this.AuxiliaryData[i] = (byte)reader.ReadBits(8);
        }
    }

    public string DescribeBox()
    {
        return System.String.Format(
			"Property: {0} (auxC), Name: {1}", 
			this.type, 
			this.AuxiliaryType);
    }
}
