/*
 * Reads a type code from offset 0 of data via ByteWriter.kaq and passes the whole buffer to the
 * matching NodeChild constructor. Codes outside the listed Fx values throw
 * ArgumentOutOfRangeException.
 */
using System;

[MarkerAttribute3]
internal sealed class CodecFactory
{
    public CodecFactory()
    {
    }

    public NodeChild CreateCodec(byte[] data)
    {
        switch ((Fx) ByteWriter.kaq(data, 0))
        {
            case Fx.Type0:
            case Fx.Type3:
                return new Mx(data);
            case Fx.Type1:
            case Fx.Type2:
            case Fx.Type4:
            case Fx.Type5:
                return new ContainerElement(data);
            case Fx.Type6:
                return new Kx(data);
            case Fx.Type7:
                return new ex(data);
            case Fx.Type8:
                return new Yx(data);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
