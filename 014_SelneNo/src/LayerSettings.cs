/// <summary>
/// Holds four rounding modes and a customized flag. A, B and C start as Smooth, D starts as
/// FastOther, and the flag starts false.
/// </summary>
[TagAttribute]
internal sealed class LayerSettings {
    /// <summary>
    /// None of the mode setters change this flag; it changes only through SetCustomized.
    /// </summary>
    private bool customized;
    private RoundingMode valueA = RoundingMode.Smooth;
    private RoundingMode valueB = RoundingMode.Smooth;
    private RoundingMode valueC = RoundingMode.Smooth;
    private RoundingMode valueD = RoundingMode.FastOther;
    public LayerSettings() { }
    public RoundingMode GetValueA() { return valueA; }
    public void SetValueA(RoundingMode value) { valueA = value; }
    public RoundingMode GetValueB() { return valueB; }
    public void SetValueB(RoundingMode value) { valueB = value; }
    public RoundingMode GetValueC() { return valueC; }
    public void SetValueC(RoundingMode value) { valueC = value; }
    public bool IsCustomized() { return customized; }
    public void SetCustomized(bool value) { customized = value; }
    public RoundingMode GetValueD() { return valueD; }
    public void SetValueD(RoundingMode value) { valueD = value; }
}
