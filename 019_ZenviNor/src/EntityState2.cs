/// <summary>
/// Mutable holder for the state of one entity: a list of 3D points, a list of ItemGroup3 entries
/// and several scalar and string fields. Each value is exposed through a plain getter and setter
/// pair with no validation or side effects.
/// </summary>
internal sealed class EntityState2 {
    private System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> points;
    private System.Collections.Generic.List<ItemGroup3> entries;
    /// <summary>
    /// Scalar fields start at zero and the strings start at null until their setters are called.
    /// </summary>
    private int sequence;
    private short kind;
    private short level;
    private string text;
    private int index;
    private double scale;
    private string name;
    private int mode;
    /// <summary>
    /// Both lists start empty, so GetPoints and GetEntries return a usable list on a fresh instance
    /// unless a setter later stores null.
    /// </summary>
    public EntityState2() {
        SetPoints(new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint>());
        SetEntries(new System.Collections.Generic.List<ItemGroup3>());
    }
    internal System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> GetPoints() {
        return points;
    }
    /// <summary>
    /// Stores the caller's list reference, so later changes made through either reference are seen
    /// by both.
    /// </summary>
    internal void SetPoints(System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint> value) {
        points = value;
    }
    internal System.Collections.Generic.List<ItemGroup3> GetEntries() {
        return entries;
    }
    internal void SetEntries(System.Collections.Generic.List<ItemGroup3> value) {
        entries = value;
    }
    internal int GetSequence() {
        return sequence;
    }
    internal void SetSequence(int value) {
        sequence = value;
    }
    internal short GetKind() {
        return kind;
    }
    internal void SetKind(short value) {
        kind = value;
    }
    internal short GetLevel() {
        return level;
    }
    internal void SetLevel(short value) {
        level = value;
    }
    internal string GetText() {
        return text;
    }
    internal void SetText(string value) {
        text = value;
    }
    internal int GetIndex() {
        return index;
    }
    internal void SetIndex(int value) {
        index = value;
    }
    internal double GetScale() {
        return scale;
    }
    internal void SetScale(double value) {
        scale = value;
    }
    internal string GetName() {
        return name;
    }
    internal void SetName(string value) {
        name = value;
    }
    internal int GetMode() {
        return mode;
    }
    internal void SetMode(int value) {
        mode = value;
    }
}
