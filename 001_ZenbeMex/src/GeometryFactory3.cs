/// <summary>
/// Chooses a GeometryTransform2: CreateDecoder gives ContextBuilder only for the default choice and
/// ContextFactory2 otherwise; CreateDecoderWithCallback gives ShapeRenderer7, with lookup and
/// warning callback but Standard rather than the passed options, in Shape mode, else
/// ContextBuilder.
/// </summary>
internal static class GeometryFactory3
{
    internal static GeometryTransform2 CreateDecoder(EffectOptions options, ChoiceSetNineteen choice)
    {
        if (choice == default(ChoiceSetNineteen))
            return new ContextBuilder(options, ContextOptions2.Standard, false);
        return new ContextFactory2(options, ContextOptions2.Standard);
    }

    internal static GeometryTransform2 CreateDecoderWithCallback(EffectOptions options, ContextOptions2 contextOptions, RenderMode mode, LookupTable2<object> lookup, ZenbeMex.IWarningCallback warningCallback)
    {
        if (mode == RenderMode.Shape)
            return new ShapeRenderer7(options, ContextOptions2.Standard, lookup, warningCallback);
        return new ContextBuilder(options, contextOptions, true);
    }
}
