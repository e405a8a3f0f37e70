/// <summary>
/// Picks an IRendererBinder by the exact checks on the runtime type of a pattern resource, tried in
/// the order written, then binds the resource before returning the binder. A null resource fails
/// every type check and throws ImageDecodeException, while any other unmatched type gets a
/// StateHolder. CreateHandlers does this once for each element of the array's aifi() result,
/// keeping its order.
/// </summary>
internal static class HandlerFactory
{
    public static IRendererBinder CreateHandler(TextBase patternResource)
    {
        IRendererBinder r;
        if (patternResource is ColorSpaceType2)
        {
            r = new GradientScalarAdapter();
        }
        else if (patternResource is TextDecoderBase)
        {
            r = new Binder();
        }
        else if (patternResource is NumericValue3)
        {
            r = new NumericValueProperty();
        }
        else if (patternResource is ArrayObject)
        {
            r = new CompositeNode2();
        }
        else if (patternResource is StringValueHolder)
        {
            r = new ElementName();
        }
        else
        {
            if (patternResource == null) throw new ImageDecodeException("Unknown pattern resource type");
            r = new StateHolder();
        }
        r.Bind(patternResource);
        return r;
    }

    public static IRendererBinder[] CreateHandlers(ArrayObject fillSetting)
    {
        var r = new System.Collections.Generic.List<IRendererBinder>();
        for (int i = 0; i < fillSetting.aifi().Length; i++)
            r.Add(HandlerFactory.CreateHandler(fillSetting.aifi()[i]));
        return r.ToArray();
    }
}
