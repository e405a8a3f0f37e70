/// <summary>
/// Sends GetPoint to one sampler chosen by the offset's integer part, clamped to the array. A
/// negative offset becomes 0, and offset 2.5 with two samplers calls samplers[1].GetPoint(2.5).
/// </summary>
internal readonly struct CurveSamplerSet<T> : ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
    private readonly ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T>[] samplers;

    public T GetPoint(float offset) {
        if (offset < 0f) {
            offset = 0f;
        }
        int index = (int)offset;
        if (index >= samplers.Length) {
            index = samplers.Length - 1;
        }
        return samplers[index].GetPoint(offset);
    }
}
