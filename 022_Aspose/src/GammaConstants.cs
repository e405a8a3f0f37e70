/*
 * Holds DefaultGamma, a writable static double that starts at 2.2.
 */
#pragma warning disable 108

internal sealed class GammaConstants
{
    public static double DefaultGamma = 2.2;
}

#pragma warning restore 108
