/*
 * Keeps a static table from entity runtime types to the converters that handle them, filled once
 * by the static constructor. GetConverter matches on the node's exact runtime type. A subclass of
 * a registered type therefore gets null, as does any unregistered type.
 */
using System.Collections.Generic;
using System.Threading;

internal static class ConverterRegistry3
{
    private static Dictionary<System.Type, EntityConverter> converters;

    static ConverterRegistry3()
    {
        converters = new Dictionary<System.Type, EntityConverter>();
        RegisterDefaults();
    }

    public static EntityConverter GetConverter(ValueNode node)
    {
        EntityConverter converter;
        converters.TryGetValue(node.GetType(), out converter);
        return converter;
    }

    private static void RegisterDefaults()
    {
        Dictionary<System.Type, EntityConverter> syncRoot = converters;
        Monitor.Enter(syncRoot);
        try
        {
            Register(typeof(PositionedItem), new SceneNodeCollector());
            Register(typeof(RevolvedSurfaceObject), new SurfaceOutlineBuilder());
            Register(typeof(PlaneSurfaceEntity), new GeometryBuilder2());
            Register(typeof(WeightedPoint), new SphereTileRasterizer());
            Register(typeof(CadEntityLoader), new PathOutlineBuilder());
            Register(typeof(SweptSurfaceRecord), new TorusMeshBuilder());
            Register(typeof(CadEllipse2), new CircleRenderer());
            Register(typeof(DirectedPointEntity), new MarkerConverter());
        }
        finally
        {
            Monitor.Exit(syncRoot);
        }
    }

    private static void Register(System.Type type, EntityConverter converter)
    {
        // The first converter registered for a type wins. A repeat is ignored instead of letting
        // Dictionary.Add throw ArgumentException.
        if (!converters.ContainsKey(type))
        {
            converters.Add(type, converter);
        }
    }

    private static void Register(System.Type[] types, EntityConverter converter)
    {
        // Every type in the array shares the one converter instance, and each is still subject to
        // the first-wins rule.
        foreach (System.Type type in types)
        {
            Register(type, converter);
        }
    }
}
