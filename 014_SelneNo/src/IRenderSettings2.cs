/// <summary>
/// Mutable settings bag made of paired getters and setters for int, double, double-array, bool and
/// ClipState values. CopyFrom and IsEqualTo let one instance be copied into another or compared
/// with it as a whole.
/// </summary>
[Label]
internal interface IRenderSettings2
{
    int GetQuality();
    void SetQuality(int value);
    double GetScale();
    void SetScale(double value);
    double GetOffset();
    void SetOffset(double value);
    double GetTolerance();
    void SetTolerance(double value);
    double GetOpacity();
    void SetOpacity(double value);
    double GetGamma();
    void SetGamma(double value);
    bool IsEnabledFlag();
    void SetEnabledFlag(bool value);
    int GetThreshold();
    void SetThreshold(int value);
    int GetColumns();
    void SetColumns(int value);
    int GetRows();
    void SetRows(int value);
    int GetDepth();
    void SetDepth(int value);
    double GetWeight();
    void SetWeight(double value);
    /// <summary>
    /// These three settings are arrays. Whether the getters return the stored array or a copy is up
    /// to the implementer, so callers should not assume that changing a returned array leaves the
    /// settings untouched.
    /// </summary>
    double[] GetValues();
    void SetValues(double[] value);
    double[] GetBounds();
    void SetBounds(double[] value);
    double[] GetSamples();
    void SetSamples(double[] value);
    double GetRatio();
    void SetRatio(double value);
    ClipState GetPosition();
    void SetPosition(ClipState value);
    bool IsVisible();
    void SetVisible(bool value);
    bool IsLocked();
    void SetLocked(bool value);
    int GetIndex();
    void SetIndex(int value);
    /// <summary>
    /// Dirty is a settable flag like the others; nothing in this contract says that the other
    /// setters change it.
    /// </summary>
    bool IsDirty();
    void SetDirty(bool value);
    void CopyFrom(IRenderSettings2 source);
    bool IsEqualTo(IRenderSettings2 other);
}
