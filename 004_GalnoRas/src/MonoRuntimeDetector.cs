using System;

internal static class MonoRuntimeDetector
{
    static MonoRuntimeDetector()
    {
        try
        {
            // Checked once in the static constructor. Any exception during the lookup counts as
            // not Mono.
            MonoRuntimeDetector.isMono = (Type.GetType("Mono.Runtime") != null);
        }
        catch
        {
            MonoRuntimeDetector.isMono = false;
        }
    }

    public static bool IsMono()
    {
        return MonoRuntimeDetector.isMono;
    }

    private static readonly bool isMono;
}
