/// <summary>
/// Abstract base giving a float value and a Bind step on a TextBase.
/// </summary>
internal abstract class ScalarFilterBase : IRendererBinder
{
    public abstract float GetValue();

    public abstract void Bind(TextBase text);

    protected ScalarFilterBase()
    {
    }
}
