/*
 * Base for coordinate handlers that adjust an Offset2D at the start and end of plotting.
 * FindHandler maps an integer code to one of four shared instances.
 */
using System;

internal abstract class PltHandler {
    protected abstract System.Int32 GetCode();
    internal abstract Offset2D ApplyBegin(ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,Offset2D offset);
    internal abstract Offset2D ApplyEnd(ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,Offset2D offset);
    private static PltHandler[] handlers=new PltHandler[]{new PltAxisMapper(),new PlotPointTransform(),new PltPointTransformer(),new PltPointTransform()};
    /// <summary>
    /// Searches in array order and returns the first handler with a matching code. An unknown code
    /// gets a new PltAxisMapper, not the shared one.
    /// </summary>
    internal static PltHandler FindHandler(int code) {
        foreach(PltHandler handler in handlers){
            if(handler.GetCode()==code) { return handler; }
        }
        return new PltAxisMapper();
    }
}
