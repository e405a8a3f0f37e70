/*
 * Maps each plot item class to one shared converter instance, so callers can find the converter
 * for a parsed plot object by its runtime type. The static constructor fills the dictionary once,
 * before first use, and every lookup returns the same converter objects. Lookup matches the exact
 * type only. A subclass of a registered type, or any unregistered type, gets null, so callers must
 * check the result.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal static class PltPlotHandlerRegistry
{
    /// <summary>
    /// Filled once by the static constructor and only read afterwards.
    /// </summary>
    private static Dictionary<Type, PltPlotConverter> handlers;

    static PltPlotHandlerRegistry()
    {
        RegisterHandlers();
    }

    private static void RegisterHandlers()
    {
        handlers = new Dictionary<Type, PltPlotConverter>();

        // Dictionary.Add throws if a type is registered twice. That would fail the static
        // constructor, and the class would then throw TypeInitializationException on use.
        handlers.Add(typeof(PltPlotArc), new PltArcConverter());
        handlers.Add(typeof(PltPlotBezier), new PltBezierHandler());
        handlers.Add(typeof(PltPlotBezierCurve), new BezierCurveConverter());
        handlers.Add(typeof(PltPlotChars), new PltTextConverter());
        handlers.Add(typeof(PltPlotCircle), new PltCircleConverter());
        handlers.Add(typeof(PltPlotCombo), new PltPlotBuilder());
        handlers.Add(typeof(PltPlotImage), new PltImageConverter());
        handlers.Add(typeof(PltPlotLine), new PltLineHandler());
        handlers.Add(typeof(PltPlotPoint), new PltPointConverter());
        handlers.Add(typeof(PltPlotRectangle), new PltRectangleConverter());
        handlers.Add(typeof(PltPlotWedge), new WedgeShapeBuilder());
    }

    /// <summary>
    /// Gets the handler for a plot object
    /// </summary>
    /// <param name="plotObject">The plot object</param>
    /// <returns>The handler object</returns>
    public static PltPlotConverter GetHandler(PltPlotObject plotObject)
    {
        // Uses the runtime type, not the declared type of the argument; a null argument throws
        // NullReferenceException.
        return GetHandler(plotObject.GetType());
    }

    public static PltPlotConverter GetHandler(Type type)
    {
        PltPlotConverter handler;
        if (handlers.TryGetValue(type, out handler))
        {
            return handler;
        }
        return null;
    }
}
