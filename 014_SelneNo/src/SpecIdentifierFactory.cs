/*
 * Maps CMX spec types to renderer types and creates a renderer for a given spec. The lookup uses
 * the spec's runtime type. The renderer is built by reflection with the spec as its only
 * constructor argument, so each registered renderer needs such a constructor and must implement
 * IPaintTarget.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal static class SpecIdentifierFactory {
    private static readonly Dictionary<Type, Type> renderers;
    static SpecIdentifierFactory() {
        renderers = new Dictionary<Type, Type>();
        Register<CmxPage, CmxPageRenderer>();
        Register<CmxProcedure, CmxProcedureHandler>();
        Register<CmxRectangleSpec, CmxRectangleRenderer>();
        Register<CmxPathSpec, CmxPathRenderer>();
        Register<CmxImageSpec, CmxImageRenderer>();
        Register<CmxTextBlockSpec, TextBlockRenderer>();
        Register<CmxEllipseSpec, CmxEllipseRenderer>();
    }
    public static IPaintTarget CreateIdentifier<TSpec>(TSpec spec) where TSpec : class {
        Type specType = spec.GetType();
        if (TypeDefaults.ImplementsInterface(specType, typeof(IRecordWriter))) {
            // Only one level is stepped, so a subclass that implements IRecordWriter resolves
            // through its direct base type.
            specType = specType.BaseType;
        }
        Type rendererType;
        if (!renderers.TryGetValue(specType, out rendererType)) {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522912562), spec.GetType()));
        }
        return (IPaintTarget)Activator.CreateInstance(rendererType, new object[] { spec });
    }
    private static void Register<TSpec, TIdentifier>() where TSpec : class where TIdentifier : CmxVisitor<TSpec> {
        // Dictionary.Add throws if the same spec type is registered twice.
        renderers.Add(typeof(TSpec), typeof(TIdentifier));
    }
}
