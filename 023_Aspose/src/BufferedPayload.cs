/// <summary>
/// Wraps a record built from source and holds a byte array, which one Data overload returns and the
/// other replaces by reference.
/// </summary>
internal sealed class BufferedPayload : RecordBase4

{

    private byte[] data;



    public BufferedPayload(RecordBase4 source)

        : base(source)

    {

    }



    internal byte[] Data()

    {

        return data;

    }



    internal void Data(byte[] value)

    {

        data = value;

    }

}
