/// <summary>
/// Clone is shallow, but every field is a value or an immutable string, so copies share no mutable
/// state.
/// </summary>
internal sealed class FormatState2 {
    internal string Label;
    internal int FirstIndex;
    internal int LastIndex;
    internal bool IsEnabled;
    internal int Level;

    internal FormatState2 Clone() { return (FormatState2)this.MemberwiseClone(); }
}
