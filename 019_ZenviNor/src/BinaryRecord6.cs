/*
 * Reads a fixed binary layout in this order: a 16-bit kind, two 16-bit values, a nested
 * PackedFlags31 block, then a double weight.
 */
using System.IO;

internal struct BinaryRecord6
{
    #region Public Properties
    public ushort Kind;
    public ushort[] Values;
    public PackedFlags31 Bounds;
    public double Weight;
    #endregion

    #region Public Methods
    /// <summary>
    /// Returns the filled struct so a fresh instance can be read and used in one expression.
    /// </summary>
    public BinaryRecord6 Read(BinaryReader reader)
    {
        this.Kind = reader.ReadUInt16();
        this.Values = new ushort[2];
        for (int i = 0; i < 2; i++)
        {
            this.Values[i] = reader.ReadUInt16();
        }
        this.Bounds = new PackedFlags31().Read(reader);
        this.Weight = reader.ReadDouble();
        return this;
    }
    #endregion
}
