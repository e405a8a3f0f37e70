/// <summary>
/// Refers to colors of a DrawingModel2 by index, each paired with a direction flag at the same
/// position, plus a first index and a closed marker. GetOrientedItems turns those pairs into
/// entity/direction values, and ComputeLength sums estimated lengths. Both look entries up in the
/// model passed in, so the indices must be valid for that model.
/// </summary>
sealed class PathSelection
{
    readonly int firstIndex;
    readonly int[] indices;
    readonly bool[] flags;
    readonly bool isClosed;
    internal PathSelection(int indexIntoHeaderList, int[] shellIndices, bool[] reversed, bool closed = false)
    {
        firstIndex = indexIntoHeaderList;
        indices = shellIndices;
        flags = reversed;
        isClosed = closed;
    }
    internal int GetFirstIndex() => firstIndex;
    internal int[] GetIndices() => indices;

    internal bool[] GetFlags() => flags;

    internal bool GetIsClosed() => isClosed;

    internal System.Collections.Generic.IEnumerable<ValuePair7<RegionSampler>> GetOrientedItems(DrawingModel2 dwg)
    {
        System.Collections.Generic.List<ValuePair7<RegionSampler>> list = new System.Collections.Generic.List<ValuePair7<RegionSampler>>();
        for (int i = 0; i < GetIndices().Length; i++)
        {
            RegionSampler entity = dwg.GetColors()[this.GetIndices()[i]];
            // True maps to Forward and false to Reverse. The flags array must be at least as long
            // as the indices array.
            GroupKind2 direction = this.GetFlags()[i] ? GroupKind2.Forward : GroupKind2.Reverse;
            list.Add(new ValuePair7<RegionSampler>(entity, direction));
        }
        return list;
    }
    internal double ComputeLength(DrawingModel2 dwg)
    {
        double total = 0.0;
        int i = 0;
        while (i < GetIndices().Length)
        {
            RegionSampler region = dwg.GetColors()[GetIndices()[i]];
            total += region.EstimateLength(dwg, 50, 50);
            i++;
        }
        return total;
    }
}
