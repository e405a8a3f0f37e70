/// <summary>
/// Immutable value of three 16-bit integers, built from shorts or from ints.
/// </summary>
internal struct Int16Triple {
    public readonly short Secondary;
    public readonly short Primary;
    public readonly short Tertiary;
    public Int16Triple(short primary, short secondary, short tertiary) {
        Primary = primary;
        Secondary = secondary;
        Tertiary = tertiary;
    }
    /// <summary>
    /// Each int is cast to short, which in the default unchecked context keeps the low 16 bits, so
    /// 70000 becomes 4464.
    /// </summary>
    public Int16Triple(int primary, int secondary, int tertiary) : this((short)primary, (short)secondary, (short)tertiary) {
    }
}
