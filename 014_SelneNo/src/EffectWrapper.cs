/// <summary>
/// Wraps effect settings.
/// </summary>
/// <typeparam name="T">The type of the settings.</typeparam>
internal abstract partial class EffectWrapper<T> : IEffectHolder where T : RenderSettings
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EffectWrapper{T}"/> class.
    /// </summary>
    /// <param name="effect">The effect.</param>
    internal EffectWrapper(T effect)
    {
        // The effect is stored as given; null is not rejected.
        SetEffect(effect);
    }

    /// <summary>
    /// Gets the effect.
    /// </summary>
    /// <returns>The effect.</returns>
    public T GetEffect()
    {
        return _effect;
    }

    private void SetEffect(T effect)
    {
        _effect = effect;
    }

    /// <summary>
    /// Lets callers get the settings without knowing T.
    /// </summary>
    RenderSettings IEffectHolder.GetSettings()
    {
        return GetEffect();
    }
}
