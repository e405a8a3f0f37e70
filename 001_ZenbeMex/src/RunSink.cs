/// <summary>
/// Holds a minimum, a maximum and a TriState kind behind plain get and set methods; a new instance
/// starts with both bounds at int.MinValue and the kind at -1.
/// </summary>
internal sealed class RunSink : NamedStyle
{
    private int minimum;
    private int maximum;
    private TriState kind;

    internal RunSink ()
    {
        this.SetMinimum ( int.MinValue );
        this.SetMaximum ( int.MinValue );
        this.SetKind ( (TriState)( -1 ) );
    }

    internal int GetMinimum () => this.minimum;

    internal void SetMinimum ( int value ) => this.minimum = value;

    internal int GetMaximum () => this.maximum;

    internal void SetMaximum ( int value ) => this.maximum = value;

    internal TriState GetKind () => this.kind;

    internal void SetKind ( TriState value ) => this.kind = value;
}
