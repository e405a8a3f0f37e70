/// <summary>
/// A handler with a parameterless Begin and End pair.
/// </summary>
internal interface IFontHandler {
    void Begin();
    void End();
}
