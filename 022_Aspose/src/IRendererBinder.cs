/// <summary>
/// Binds a TextBase object through one Bind method.
/// </summary>
internal interface IRendererBinder {
    void Bind(TextBase text);
}
