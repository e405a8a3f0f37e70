/*
 * Splits a 32-bit value into 16-bit halves and joins them back. For example, 0x12345678 gives High
 * 0x1234 and Low 0x5678.
 */
namespace ZenviNor.FileFormats.Cad
{
    internal struct PackedDword
    {
        public ushort High;
        public ushort Low;
        
        public static implicit operator uint (PackedDword value)
        {
            return (uint)(value.High << 16 | value.Low);
        }
        
        public static implicit operator PackedDword (uint value)
        {
            PackedDword list = new PackedDword(){Low = (ushort)value, High = (ushort)(value >> 16)};
            return list;
        }
    }
}
