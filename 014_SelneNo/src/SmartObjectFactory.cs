/*
 * Maps CMX object-model types to the visitor classes that process them. The static constructor
 * registers each pair once, and Create looks up the runtime type of a spec and builds the matching
 * visitor, passing the spec as its single constructor argument.
 */
using System;
using System.Collections.Generic;

internal static class SmartObjectFactory
{
    private static readonly Dictionary<Type, Type> handlers;

    static SmartObjectFactory()
    {
        handlers = new Dictionary<Type, Type>();

        Register<SelneNo.FileFormats.Cmx.ObjectModel.CmxPage, PageLayerProcessor>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.CmxProcedure, CmxProcedureProcessor>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxRectangleSpec, RectangleSpecWriter>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxPathSpec, CmxPathSpecHandler>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxImageSpec, CmxImageRenderer>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxTextBlockSpec, TextBlockRenderer>();
        Register<SelneNo.FileFormats.Cmx.ObjectModel.Specs.CmxEllipseSpec, CmxEllipseSpecHandler>();
    }

    public static VisitorBase Create<TSpec>(TSpec spec) where TSpec : class
    {
        Type specificType = spec.GetType();
        // A type implementing IElementContainer is looked up under its direct base type instead.
        // Only one level is climbed.
        if (TypeDefaults.ImplementsInterface(specificType, typeof(IElementContainer)))
        {
            specificType = specificType.BaseType;
        }
        if (!handlers.TryGetValue(specificType, out var handlerType))
        {
            throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312511638), spec.GetType()));
        }
        // The handler needs a constructor that takes the spec. Activator throws when none fits.
        return (VisitorBase)Activator.CreateInstance(handlerType, new object[] { spec });
    }

    /// <summary>
    /// The constraint ties each handler to a visitor of that same spec type. Registering a type
    /// twice throws from Dictionary.Add.
    /// </summary>
    private static void Register<TSpec, TIdentifier>()
 where TSpec : class where TIdentifier : CmxVisitor<TSpec>
    {
        handlers.Add(typeof(TSpec), typeof(TIdentifier));
    }
}
