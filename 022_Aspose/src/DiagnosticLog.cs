/*
 * Forwards diagnostic calls to a host object. Each method gets the instance from
 * EmbeddedResourceHost and calls InvokeMethod with the resource stream, a method name decoded from
 * StringTable, and its arguments packed in an object array; LogInfo passes null instead of
 * arguments. The nested loader only stores a raster image and an offset given at construction.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal static partial class DiagnosticLog
{
    static readonly Dictionary<object, object> cache = new Dictionary<object, object>();
    static readonly Dictionary<object, List<object>> listeners = new Dictionary<object, List<object>>();
    static readonly object syncRoot = new object();

    internal static void LogEvent(RasterImageContext context, object data)
    {
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109675878), new object[2] { context, data });
    }

    internal static void LogMessage(object message)
    {
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109676025), new object[1] { message });
    }

    internal static void LogInfo()
    {
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109675935), null);
    }

    static void LogDetail(RasterImageContext context, object data)
    {
        // Works the same way as LogEvent and takes the same two arguments, but it is private and
        // uses its own decoded name.
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), StringTable.DecodeString(2109676004), new object[2] { context, data });
    }

    sealed partial class RasterPixelLoader : IPartialArgb32PixelLoader
    {
        private RasterImage image;
        private int offset;

        public RasterPixelLoader(RasterImage image, int offset)
        {
            this.image = image;
            this.offset = offset;
        }
    }
}
