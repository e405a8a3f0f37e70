/// <summary>
/// Holds six values fixed at construction and exposes the type value through Count. Each GetCounter
/// call builds a new TreeParameters.RenderInfoData, passing false followed by the six values in
/// constructor order, so repeated calls return separate objects with identical contents.
/// </summary>
internal sealed class MetricsA : ICounterSource
{
    readonly int recognizedType;
    readonly uint escapedCharacterKeyCode;
    readonly uint escapedCharacterReference;
    readonly int escapedCharacterModifiers;
    readonly int escapedCharacterFlags;
    readonly uint introducerLength;

    internal MetricsA(int type, uint keyCode, uint reference, int modifiers, int flags, uint length)
    {
        this.recognizedType = type;
        this.escapedCharacterKeyCode = keyCode;
        this.escapedCharacterReference = reference;
        this.escapedCharacterModifiers = modifiers;
        this.escapedCharacterFlags = flags;
        this.introducerLength = length;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public int Count() { return this.recognizedType; }

    public TreeParameters GetCounter()
    {
        return new TreeParameters.RenderInfoData(false, this.recognizedType, this.escapedCharacterKeyCode, this.escapedCharacterReference, this.escapedCharacterModifiers, this.escapedCharacterFlags, this.introducerLength);
    }
}
