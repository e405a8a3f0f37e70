/// <summary>
/// Byte-array helpers. TrimLeadingZeros drops leading zero bytes but keeps one: [0,0,5] gives [5]
/// and [0,0] gives [0], while an empty array throws. PadLeft right-aligns the bytes in a new
/// zero-filled array of the given length. ApplyFilter hands the data to the transform.
/// </summary>
internal sealed class ByteArrayUtil
{
    public static byte[] TrimLeadingZeros( byte[] bytes )
    {
        int index = 0;
        while ( true )
        {
            int current = index;
            index++;

            if ( bytes[ current ] != 0 )
            {
                break;
            }

            if ( index < bytes.Length )
            {
                continue;
            }

            break;
        }

        index--;
        if ( index > 0 )
        {
            byte[] result = new byte[ bytes.Length - index ];
            System.Buffer.BlockCopy( bytes, index, result, 0, result.Length );
            return result;
        }

        return bytes;
    }

    public static byte[] PadLeft( byte[] bytes, int length )
    {
        byte[] result = new byte[ length ];
        System.Buffer.BlockCopy( bytes, 0, result, result.Length - bytes.Length, bytes.Length );
        return result;
    }

    public static byte[] ApplyFilter( DualKeyTransform transform, byte[] data )
    {
        return transform.Transform( data );
    }
}
