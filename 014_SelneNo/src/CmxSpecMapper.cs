/*
 * Maps each CMX object model type to the bounds calculator type registered for it and builds
 * calculators by reflection. The static constructor fills the table once. Create looks up the
 * spec's exact runtime type and calls the calculator constructor that takes that spec.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal static class CmxSpecMapper
{
    private static readonly Dictionary<Type, Type> specTypes;

    static CmxSpecMapper()
    {
        specTypes = new Dictionary<Type, Type>();
        Register<CmxPage, LayerOutlineVisitor>();
        Register<CmxRectangleSpec, RectangleBoundsTracker>();
        Register<CmxPathSpec, PathOutlineRenderer>();
        Register<CmxImageSpec, ggf>();
        Register<CmxTextBlockSpec, TextBlockBoundsCalculator>();
    }

    /// <summary>
    /// The lookup uses the runtime type, so a subclass of a registered spec is not found and raises
    /// NotSupportedException.
    /// </summary>
    public static BoundsSourceBase Create<TSpec>(TSpec cmxObjectSpec) where TSpec : class
    {
        if (!specTypes.TryGetValue(cmxObjectSpec.GetType(), out var cmxObjectIdentifierType))
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522913950), cmxObjectSpec.GetType()));
        }

        return (BoundsSourceBase)Activator.CreateInstance(cmxObjectIdentifierType, new object[] { cmxObjectSpec });
    }

    /// <summary>
    /// The constraint ties each calculator to its spec type at compile time, and registering the
    /// same spec type twice makes Dictionary.Add throw.
    /// </summary>
    private static void Register<TSpec, TIdentifier>() where TSpec : class where TIdentifier : BoundsCalculator2<TSpec>
    {
        specTypes.Add(typeof(TSpec), typeof(TIdentifier));
    }
}
