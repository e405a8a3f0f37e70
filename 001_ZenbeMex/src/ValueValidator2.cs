/*
 * Static helpers that check integer codes and read or write them on streams. ReadValidated
 * requires awyf on the input to return 3, then reads a code with awyg and accepts it only if
 * vvw.eqjy approves it and the packet body's list allows it. WriteCode writes 3 and then the code,
 * but only after vvw.eqkb approves the code. Every rejection throws CodecException2: 80 for a code
 * refused when creating or writing, 40 for a wrong leading value, and 47 for rejected data or
 * codes.
 */
using System.IO;

/// <summary>
/// Validates and reads or writes codes of named parameters.
/// </summary>
internal abstract class ValueValidator2
{
    protected ValueValidator2()
    {
    }

    public static FlagSet3 CreateValidated(IPacket packet, int code)
    {
        // Codes for which eqjl gives less than 1 are refused.
        if (vvw.eqjl(code) < 1)
            throw new CodecException2((short)80);

        return new FlagSet3(code);
    }

    public static int IsValidFlag(int code)
    {
        // Returns 1 or 0 instead of a bool.
        return IsKnownCode(code) ? 1 : 0;
    }

    public static bool IsKnownCode(int code)
    {
        // Only the listed results of awyw count as known; every other result returns false.
        switch (ArrayHelper.awyw(code))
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

    public static void ValidateBytes(int code, byte[] data)
    {
        // This check comes before data[0] is read. Codes 29 and 30 skip the first-byte check, and
        // every other code needs a first byte of 4.
        if (ArrayHelper.awyg<byte>(data))
            throw new CodecException2((short)47);

        if (code == 29 || code == 30)
            return;

        if (data[0] != 4)
            throw new CodecException2((short)47);
    }

    public static FlagSet3 ReadValidated(IPacket packet, Stream input)
    {
        if (ArrayHelper.awyf(input) != 3)
            throw new CodecException2((short)40);

        int code = ArrayHelper.awyg(input);
        if (vvw.eqjy(code))
        {
            int[] supported = packet.Body().aimi();
            // A null supported list accepts any code that eqjy approves; otherwise achx must also
            // approve it.
            if (supported == null || ByteArrayHelper.achx(supported, code))
                return new FlagSet3(code);
        }

        throw new CodecException2((short)47);
    }

    public static void WriteValidated(FlagSet3 flags, Stream output)
    {
        WriteCode(flags.ecgg(), output);
    }

    public static void WriteCode(int code, Stream output)
    {
        if (!vvw.eqkb(code))
            throw new CodecException2((short)80);

        // Writes 3 before the code, the same value that ReadValidated checks awyf against on
        // input.
        ArrayHelper.awyf((short)3, output);
        ArrayHelper.awyg(code);
        ArrayHelper.awyg(code, output);
    }
}
