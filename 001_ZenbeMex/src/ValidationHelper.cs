/*
 * Static checks for key-type identifiers. They cover creation, a capability test, validation of a
 * byte array, and reading and writing a stream record made of the short tag 3 followed by the key
 * type. Failures throw ErrorCodeException with code 80 (bad type for creation or writing), 47 (bad
 * bytes or disallowed type) or 40 (wrong tag). The store argument of CreateChecked is not used.
 */
using System.IO;

internal abstract class ValidationHelper
{
    protected ValidationHelper()
    { }

    public static Identifier CreateChecked(IChunkStore store, int keyType)
    {
        if (KeyTypes.djeb(keyType) < 1)
            throw new ErrorCodeException((short)80);

        return new Identifier(keyType);
    }

    /// <summary>
    /// 1 for a supported key type, 0 otherwise.
    /// </summary>
    public static int ToBit(int keyType)
    {
        return IsSupported(keyType) ? 1 : 0;
    }

    public static bool IsSupported(int keyType)
    {
        // The type is supported when eorn maps it to 16, 17, 18, 19, 20, 24 or 26.
        switch (BigEndianWriter.eorn(keyType))
        {
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 24:
            case 26:
                return true;
            default:
                return false;
        }
    }

    public static void ValidateBytes(int keyType, byte[] rgb)
    {
        if (BigEndianWriter.eoqx<byte>(rgb))
            throw new ErrorCodeException((short)47);

        // Key types 29 and 30 skip the leading-byte check; every other type needs rgb[0] to be 4.
        if (keyType == 29 || keyType == 30)
            return;

        switch (rgb[0])
        {
            case 4:
                break;
            default:
                throw new ErrorCodeException((short)47);
        }
    }

    public static Identifier ReadChecked(IChunkStore store, Stream stm)
    {
        // The tag must be 3, matching what WriteChecked writes first.
        if (BigEndianWriter.eoqw(stm) != 3)
            throw new ErrorCodeException((short)40);

        int keyType = BigEndianWriter.eoqx(stm);
        if (KeyTypes.djeo(keyType))
        {
            // A null allowed list admits any type that passes djeo; otherwise bxfu over the list
            // decides.
            int[] allowed = store.GetOptions().ceya();
            if (allowed == null || ByteUtil.bxfu(allowed, keyType))
                return new Identifier(keyType);
        }

        throw new ErrorCodeException((short)47);
    }

    public static void WriteTo(Identifier id, Stream stm)
    {
        WriteChecked(id.afea(), stm);
    }

    public static void WriteChecked(int keyType, Stream stm)
    {
        if (!KeyTypes.djer(keyType))
        {
            throw new ErrorCodeException((short)80);
        }

        // The tag 3 is written before the key type, which is the order ReadChecked expects.
        BigEndianWriter.eoqw((short)3, stm);
        BigEndianWriter.eoqx(keyType);
        BigEndianWriter.eoqx(keyType, stm);
    }
}
