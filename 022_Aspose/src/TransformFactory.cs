/// <summary>
/// Chooses a CurveSampler by the integer kind of one named child. Kind 0 gives Interpolator, 2
/// gives PowerBlendSampler, 3 gives InterpolatedFunction and 4 gives ExpressionMapping. Any other
/// kind, including 1, returns null.
/// </summary>
internal static class TransformFactory
{
    internal static CurveSampler CreateTransform(NamedChildren children, ResourceRegistry registry, GlyphTable table)
    {
        int functionType = (children.GetChild(StringTable.DecodeString(2109504083)) as ColorSpaceType2).GetKind();
        if (functionType == 0)
        {
            return new Interpolator(table, registry);
        }
        if (functionType == 2)
        {
            return new PowerBlendSampler(children, registry);
        }
        if (functionType == 3)
        {
            return new InterpolatedFunction(children, registry);
        }
        if (functionType == 4)
        {
            return new ExpressionMapping(table, registry);
        }
        return null;
    }
}
