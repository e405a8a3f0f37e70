/*
 * Describes a layer block whose first and second codes are fixed and whose third code is the
 * length given at construction. Only the length and the Layers array are serialized to JSON; the
 * raw bytes are set and read only through the IBlockData interface.
 */
using System;
using Newtonsoft.Json;

/// <summary>
///     Represents a Photoshop 32-bit layer information block.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class LayeredBlock : ResourceBase, IBlockData
{
    [JsonProperty]
    private readonly int length;

    private PsdLayer[] _layers;

    private byte[] _data;

    /// <summary>
    /// Json.NET calls this constructor to restore the readonly length field.
    /// </summary>
    [JsonConstructor]
    public LayeredBlock(int length)
    {
        this.length = length;
    }

    /// <inheritdoc/>
    public override int GetSecondCode() => 1282552626; // "Lr32"

    [JsonProperty]
    public PsdLayer[] Layers
    {
        get => _layers;
        set => _layers = value;
    }

    /// <inheritdoc/>
    public override int GetThirdCode() => length;

    /// <inheritdoc/>
    public override int GetFourthCode() => 0x05;

    /// <inheritdoc/>
    public override int GetFirstCode() => 943868237; // "8BIM"
    #region IBlockData

    /// <summary>
    /// Reachable only through an IBlockData reference, not through the class itself.
    /// </summary>
    byte[] IBlockData.GetData() => _data;

    void IBlockData.SetData(byte[] value) => _data = value;
    #endregion

    /// <inheritdoc/>
    public override void WriteBody(SelneNo.StreamContainer data, int offset)
        => throw new NotImplementedException(StringDecoder.DecodeString(312886399));
}
