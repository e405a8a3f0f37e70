/// <summary>
/// DecodeException subtype with only a parameterless constructor and one that passes a message to
/// the base.
/// </summary>
internal sealed class TextElement : DecodeException {
    public TextElement() {
    }

    public TextElement(string message) : base(message) { }
}
