/// <summary>
/// Holds three static NamedCode values, each pairing a numeric code with a text label.
/// </summary>
internal sealed class ErrorDescriptors
{
    public static NamedCode ErrorUnknown = new NamedCode(1000u, "SOC");
    public static NamedCode ErrorInvalidData = new NamedCode(1001u, "SIZ");
    public static NamedCode ErrorBoundary = new NamedCode(2u, "MARKER_BOUNDARY");
}
