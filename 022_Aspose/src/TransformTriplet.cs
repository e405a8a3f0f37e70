/// <summary>
/// Reads three Vector3Data values from bytes 60 through 95 of the given array, twelve bytes each,
/// as first, second and third. An input shorter than 96 bytes makes Array.Copy throw.
/// </summary>
internal sealed class TransformTriplet
{
    private Vector3Data first;
    private Vector3Data second;
    private Vector3Data third;

    public TransformTriplet(byte[] a)
    {
        byte[] b = new byte[36];
        System.Array.Copy(a, 60, b, 0, 36);
        byte[] c = new byte[12];
        System.Array.Copy(b, 0, c, 0, 12);
        first = new Vector3Data(c);
        System.Array.Copy(b, 12, c, 0, 12);
        second = new Vector3Data(c);
        System.Array.Copy(b, 24, c, 0, 12);
        third = new Vector3Data(c);
    }


    public Vector3Data GetFirstPart()
    {
        return first;
    }


    public Vector3Data GetSecondPart()
    {
        return second;
    }


    public Vector3Data GetThirdPart()
    {
        return third;
    }
}
