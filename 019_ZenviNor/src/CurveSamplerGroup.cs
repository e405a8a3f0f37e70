/// <summary>
/// Pairs a collection of keyframes with an interpolator and reports a maximum degree of 0. Because
/// of that, both accessors for derivatives and segments throw NotSupportedException with a message
/// built from MaxDegree. CreateSampler hands the keyframes to CurveSamplerSet.bhjz together with a
/// factory delegate. The delegate wraps each keyframe array it receives in a new CurveSamplerGroup
/// that shares the same interpolator.
/// </summary>
internal readonly struct CurveSamplerGroup<T0> : ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0>, ICurveSegments<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly IInterpolator<T0> interpolator;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
    private readonly System.Collections.Generic.ICollection<KeyFrame<T0>> keyFrames;
    public CurveSamplerGroup(System.Collections.Generic.ICollection<KeyFrame<T0>> a, IInterpolator<T0> b)
    {
        this.keyFrames = a;
        this.interpolator = b;
    }
    /// <summary>
    /// Zero; the two throwing accessors below use this value to build their exception message.
    /// </summary>
    public int MaxDegree
    {
        get
        {
            return 0;
        }
    }
    public System.Collections.Generic.IReadOnlyDictionary<float, T0> GetDerivatives()
    {
        ref readonly CurveSamplerGroup<T0> local = ref this;
        throw new System.NotSupportedException(ZenviNor.FileFormats.GLB.Animations.CurveSampler.fvhf(local.MaxDegree));
    }
    public System.Collections.Generic.IReadOnlyDictionary<float, Triple3<T0>> GetSegments()
    {
        ref readonly CurveSamplerGroup<T0> local = ref this;
        throw new System.NotSupportedException(ZenviNor.FileFormats.GLB.Animations.CurveSampler.fvhf(local.MaxDegree));
    }
    public ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0> CreateSampler()
    {
        SamplerFactory factory = new SamplerFactory();
        // The factory object carries the interpolator into the delegate, so every sampler that
        // bhjz creates uses the same interpolator.
        factory.valueSelector = this.interpolator;
        return CurveSamplerSet<T0>.bhjz<T0>(this.keyFrames, new System.Func<KeyFrame<T0>[], ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0>>(factory.CreateCurveSampler));
    }
    private sealed class SamplerFactory
    {
        public IInterpolator<T0> valueSelector;
        internal ZenviNor.FileFormats.GLB.Animations.ICurveSampler<T0> CreateCurveSampler(KeyFrame<T0>[] a)
        {
            return new CurveSamplerGroup<T0>(a, this.valueSelector);
        }
    }
    private sealed class ValueSelector
    {
        public IInterpolator<T0> interpolator;
        internal T0 SelectValue(KeyFrame<T0> a)
        {
            // Converts a keyframe's bnkj through the interpolator.
            return this.interpolator.Interpolate(a.bnkj);
        }
    }
    private sealed class KeyMapper
    {
        public IInterpolator<T0> interpolator;
        internal KeyFrame<T0> MapKey(KeyFrame<T0> a)
        {
            // Builds a new keyframe that keeps bnki and replaces bnkj with its interpolated value.
            return new KeyFrame<T0>(a.bnki, this.interpolator.Interpolate(a.bnkj));
        }
    }
    [System.Serializable]
    private sealed class KeyTimeSelector
    {
        public static readonly CurveSamplerGroup<T0>.KeyTimeSelector Instance = new CurveSamplerGroup<T0>.KeyTimeSelector();
        public static Converter2<KeyFrame<T0>, float> timeSelector;
        internal float SelectTime(KeyFrame<T0> a)
        {
            // Returns bnki, the part of the keyframe that KeyMapper leaves unchanged.
            return a.bnki;
        }
    }
}
