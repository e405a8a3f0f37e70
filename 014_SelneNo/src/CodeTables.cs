/// <summary>
/// Static holder of three byte arrays and four short arrays. Each getter returns the stored array
/// reference itself rather than a copy. A caller that changes the contents of a returned array
/// therefore changes them for every later caller of the same getter.
/// </summary>
internal sealed class CodeTables
{
    private static byte[] byteTableA;
    private static byte[] byteTableB;
    private static byte[] byteTableC;
    private static short[] shortTableA;
    private static short[] shortTableB;
    private static short[] shortTableC;
    private static short[] shortTableD;

    public static byte[] GetByteTableA()
    {
        return byteTableA;
    }

    public static byte[] GetByteTableB()
    {
        return byteTableB;
    }

    public static byte[] GetByteTableC()
    {
        return byteTableC;
    }

    public static short[] GetShortTableA()
    {
        return shortTableA;
    }

    public static short[] GetShortTableB()
    {
        return shortTableB;
    }

    public static short[] GetShortTableC()
    {
        return shortTableC;
    }

    public static short[] GetShortTableD()
    {
        return shortTableD;
    }
}
