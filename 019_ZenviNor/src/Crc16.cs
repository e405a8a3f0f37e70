internal sealed class Crc16
{
    public Crc16()
    {
    }

    private static readonly int[] table;
    
    //Calculates AUTODESK CRC16 value for the giver sequence of bytes
    //with given initial CRC16 seed value
    public static ushort ComputeCrc(ushort cksum, byte[] notevalue)
    {
        for (int i = 0; i < notevalue.Length; i++)
        {
            byte index = (byte)(notevalue[i] ^ (byte)cksum);
            cksum = (byte)(cksum >> 8);
            cksum = (ushort)((ushort)cksum ^ table[index & 0xff]);
        }
        return cksum;
    }        
}
