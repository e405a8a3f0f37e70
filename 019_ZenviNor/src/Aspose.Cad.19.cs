/// <summary>
/// Parses a PLT command of kind Cf, which sets the brush selector from up to two numeric arguments.
/// Nothing changes when the scale settings are already defined, and zero arguments reset the
/// selector to (0, 0). A non-numeric first or second argument, or more than two arguments, is
/// reported through ApplyTitle with a formatted message instead of an exception.
/// </summary>
internal sealed class PltCommandParser : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Cf;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462436));
        }

        plotObject = null;

        if (properties.GetScaleSettings().IsDefined())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            properties.GetBrushSettings().SetSelector(new BoundedSelector(0, 0));
            return;
        }

        int count;
        int first = 0;
        int second = 0;
        count = 0;

        // Every argument is counted, but only the first two are inspected; later ones just raise
        // the count so that the range check below rejects them.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;

            if (count == 1)
            {
                NumericValue firstValue = item as NumericValue;

                if (firstValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)count, (object)item));
                    return;
                }

                first = (int)firstValue.GetValue();
            }

            if (count == 2)
            {
                NumericValue secondValue = item as NumericValue;

                if (secondValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object)count, (object)item));
                    return;
                }

                second = (int)secondValue.GetValue();
            }
        }

        if (count > 0 && count < 3)
        {
            // With one argument, the first value becomes the first bound and the current
            // selector's primary value is kept as the second bound.
            properties.GetBrushSettings().SetSelector(new BoundedSelector(first, properties.GetBrushSettings().GetSelector().GetPrimaryValue()));

            if (count > 1)
            {
                // With two arguments, both bounds come from the arguments and overwrite the
                // selector set just above; for example, (3, 8) gives BoundedSelector(3, 8).
                properties.GetBrushSettings().SetSelector(new BoundedSelector(first, second));
            }
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object)count));
        }
    }
}
