/*
 * Snapshots a change element's change type and style changes and later writes them back. Capture
 * takes each snapshot only once until Restore clears it, so repeated captures keep the earliest
 * state.
 */
using System.Collections.Generic;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

internal sealed class StyleChangeApplier
{
    private readonly ChangeElement element;
    private ChangeType savedChangeType;
    private bool changeTypeSaved;
    private StyleChangeInfo[] savedStyleChanges;
    private bool styleChangesSaved;

    internal StyleChangeApplier(ChangeElement cl)
    {
        element = cl;
    }

    public void Capture()
    {
        if (changeTypeSaved == false)
        {
            savedChangeType = element.GetChangeType();
            changeTypeSaved = true;
        }

        if (styleChangesSaved == false)
        {
            savedStyleChanges = element.GetStyleChanges();
            styleChangesSaved = true;
        }
    }

    public void Restore()
    {
        if (changeTypeSaved == true)
        {
            element.SetChangeType(savedChangeType);
            changeTypeSaved = false;
        }

        if (styleChangesSaved == true)
        {
            element.SetStyleChanges(savedStyleChanges);
            styleChangesSaved = false;
            savedStyleChanges = null;
            if (element.GetStyleChanges() != null)
            {
                foreach (StyleChangeInfo styleChange in element.GetStyleChanges())
                {
                    // After restoring, each style change's NewValue is reapplied to the formatting
                    // object by reflection. PropertyName must name a property with a public
                    // setter; otherwise GetProperty or GetSetMethod returns null and the call
                    // throws.
                    element.GetFormatting().GetType().GetProperty(styleChange.PropertyName).GetSetMethod().Invoke(element.GetFormatting(), new object[1]
                    {
                        styleChange.NewValue
                    });
                }
            }
        }
    }

    public static void Capture(
            List<StyleChangeApplier> appliers,
      ChangeElement changeElement)
    {
        // A null list means nothing is captured and no applier is kept.
        if (appliers != null)
        {
            StyleChangeApplier applier = new StyleChangeApplier(changeElement);
            applier.Capture();
            appliers.Add(applier);
        }
    }
}
