/// <summary>
/// Copies the count, width, samples and index bytes from a checked SampleTable2 and sets size to 2
/// raised to count. It also precomputes per-dimension offsets that treat the index bytes as
/// dimension sizes, with the last dimension varying fastest: sizes [2,3] give offsets [3,2].
/// </summary>
internal sealed class QuantizationTable : IVectorTransform2
{
    private int count;
    private int width;
    private float[][] samples;
    private byte[] indices;
    private int[] offsets;
    private int size;

    public QuantizationTable(SampleTable2 table) {
        ArgumentChecks2.eprv<SampleTable2>(table, StringTable2.Lookup(-2077842068));
        count = table.GetCount();
        width = table.GetWidth();
        samples = table.GetSamples();
        indices = table.GetIndices();
        offsets = ComputeOffsets(table.GetCount(), table.GetIndices());
        size = 1 << table.GetCount();
    }

    private int[] ComputeOffsets(int length, byte[] dimensions) {
        int[] result = new int[length];
        int stride = 1;
        for (int i = length - 1; i >= 0; i--) {
            result[i] = stride * (dimensions[i] - 1);
            stride *= dimensions[i];
        }
        return result;
    }
}
