/*
 * A payload whose data can only be empty. The default constructor sets a zero-length array, the
 * array constructor rejects anything longer, and WriteBody writes the default header followed by
 * the data.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ZeroLengthBlock : BinaryPayload
{
    [JsonConstructor]
    public ZeroLengthBlock()
    {
        this.Data = new byte[0];
    }

    public ZeroLengthBlock(byte[] data)
    {
        // Null returns before Data is assigned, so this constructor leaves Data untouched.
        if (data == null)
        {
            return;
        }

        if (data.Length != 0)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312978251));
        }

        this.Data = data;
    }

    /// <inheritdoc/>
    public override int GetSecondCode()
    {
        return 1853256308;
    }

    /// <inheritdoc/>
    public override int GetThirdCode()
    {
        return 0;
    }

    /// <inheritdoc/>
    public override int GetFourthCode()
    {
        return 1;
    }

    /// <inheritdoc/>
    public override void WriteBody(StreamContainer container, int size)
    {
        this.WriteDefaultHeader(container);
        container.Write(this.Data);
    }
}
