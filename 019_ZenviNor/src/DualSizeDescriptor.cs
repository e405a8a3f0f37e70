/*
 * A level-2 transformer reporting codes 50 and 50. It can copy itself from another instance of the
 * same type, or build a new instance from a level, a weight and a count.
 */
using System.Runtime.CompilerServices;

internal sealed partial class DualSizeDescriptor : Transformer
{
    [SpecialName]
    internal override int[] GetCodes()
    {
        return new int[]
        {
            50,
            50
        };
    }

    [SpecialName]
    internal override int GetLevel()
    {
        return 2;
    }

    /// <summary>
    /// Copies only weight and count; any other transformer type gives false with a null result.
    /// </summary>
    protected override bool __naabe522602c2358beacee2bb(Transformer source, out Transformer result)
    {
        result = null;
        DualSizeDescriptor descriptor = source as DualSizeDescriptor;
        if (descriptor == null)
        {
            return false;
        }
        result = new DualSizeDescriptor(descriptor.GetWeight(), descriptor.GetCount());
        return true;
    }

    protected override bool __naabe522602c2358beacee2bb(int level, double weight, int count, out Transformer result)
    {
        result = null;
        // Rejects any level other than this type's own level, 2, returning false and null.
        if (level != this.GetLevel())
        {
            return false;
        }
        result = new DualSizeDescriptor(weight, count);
        return true;
    }
}
