/// <summary>
/// Keeps one float sample per color of a ColorTableBase, and resizes the array whenever the table
/// is replaced, so existing values survive by position and new slots get the current fill value.
/// The fill value starts at 0.35 mm converted to points, and FillSamples or turning off the default
/// tolerance changes it. The index accessors replace any out-of-range index with 1 instead of
/// rejecting it. HasSignificantSample tests the sample at the current index, which starts at 1,
/// against 0.35 mm. Clone copies the samples into a new array, so the copy shares no storage with
/// the original.
/// </summary>
internal sealed class SampledCurve {
    public static readonly float DefaultTolerance;
    internal ColorTableBase curve;
    internal float[] samples;
    public float fillValue;
    internal bool useDefaultTolerance;
    /// <summary>
    /// Starts at 1, the slot HasSignificantSample inspects until SetCurrentIndex changes it.
    /// </summary>
    internal int currentIndex = 1;
    public SampledCurve(ColorTableBase curve) {
        this.InitDefaults();
        this.SetCurve(curve);
    }
    static SampledCurve() {
        DefaultTolerance = LayoutMath.MillimetersToPoints(0.35f);
    }
    private void InitDefaults() {
        this.fillValue = DefaultTolerance;
    }
    public ColorTableBase GetCurve() {
        return this.curve;
    }
    /// <summary>
    /// The first call allocates one sample per color, all at fillValue. On later calls, 3 samples
    /// and a 5-color table keep the 3 values and add 2 at fillValue, while a 2-color table keeps
    /// only the first 2.
    /// </summary>
    public void SetCurve(ColorTableBase value) {
        this.curve = value;
        if (this.samples == null) {
            this.samples = new float[value.GetColors().Length];
            this.FillSamples(this.fillValue);
        } else {
            float[] resized = new float[value.GetColors().Length];
            ArrayHelpers3.Fill(resized, 0, resized.Length, this.fillValue);
            for (int i = 0; i < this.samples.Length && i < resized.Length; i++) {
                resized[i] = this.samples[i];
            }
            this.samples = resized;
        }
    }
    public int GetCurrentIndex() {
        return this.currentIndex;
    }
    public void SetCurrentIndex(int index) {
        this.currentIndex = index;
    }
    /// <summary>
    /// The value also becomes the fill value, so slots added by a later SetCurve get it too.
    /// </summary>
    public void FillSamples(float value) {
        this.fillValue = value;
        for (int i = 0; i < this.samples.Length; i++) {
            this.samples[i] = value;
        }
    }
    public bool GetUseDefaultTolerance() {
        return this.useDefaultTolerance;
    }
    public void SetUseDefaultTolerance(bool value) {
        this.useDefaultTolerance = value;
        // Turning the flag off resets only the fill value; samples already stored keep their
        // values.
        if (!value) {
            this.fillValue = DefaultTolerance;
        }
    }
    public bool HasSignificantSample() {
        if (this.currentIndex > this.samples.Length - 1) {
            return false;
        }
        if (LayoutMath.PointsToMillimeters(this.samples[this.currentIndex]) <= 0.35f) {
            return false;
        }
        return true;
    }
    public float GetSample(int index) {
        // For example, index 7 on 5 samples, or index -1, reads samples[1].
        if (index < 0 || index > this.samples.Length - 1) {
            index = 1;
        }
        return this.samples[index];
    }
    public void SetSample(float value, int index) {
        if (index < 0 || index > this.samples.Length - 1) {
            index = 1;
        }
        this.samples[index] = value;
    }
    public Color5 GetPointAt(int index) {
        return this.curve.GetColor(index);
    }
    internal void ScaleSamples(float factor) {
        for (int i = 0; i < this.samples.Length; i++) {
            this.samples[i] = this.samples[i] * factor;
        }
    }
    /// <summary>
    /// currentIndex is not copied, so the clone starts back at 1.
    /// </summary>
    public object Clone() {
        SampledCurve result = new SampledCurve(this.curve);
        result.SetCurve((ColorTableBase)this.curve.GetData());
        result.useDefaultTolerance = this.useDefaultTolerance;
        result.fillValue = this.fillValue;
        result.samples = new float[this.samples.Length];
        global::System.Array.Copy(this.samples, result.samples, this.samples.Length);
        return result;
    }
}
