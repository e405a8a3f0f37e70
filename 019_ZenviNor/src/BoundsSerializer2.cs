/*
 * Writes a CompositeKey9 to a binary stream as its base kind and sub kind, each cast to uint,
 * followed by its rank.
 */
using System.IO;

internal sealed class BoundsSerializer2 : BinaryWritableBase
{
    #region Implementations
    internal override void WriteTo(KindedBase value, BinaryWriter fileStream)
    {
        // Any other KindedBase fails this cast with InvalidCastException.
        CompositeKey9 instance = (CompositeKey9)value;
        fileStream.Write((uint)instance.GetBaseKind());
        fileStream.Write((uint)instance.GetSubKind());
        fileStream.Write(instance.GetRank());
    }
    #endregion
}
