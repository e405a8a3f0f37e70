/*
 * Carries a load failure together with the source it came from. The static Create methods add the
 * source's location to the message before building the exception. The source stays readable
 * through GetSource.
 */
using System;

/// <summary>
/// Raised when loading fails for a given source.
/// </summary>
internal sealed class LoadFailureException : CadLoadException
{
    private readonly string source;

    public LoadFailureException(string message, string source, Exception innerException)
        : base(message, innerException)
    {
        this.source = source;
    }

    public string GetSource()
    {
        return this.source;
    }

    internal static LoadFailureException Create(ConversionTarget target, string message, Exception innerException)
    {
        // Takes the source string from target.cknn() and uses the string overload, so both paths
        // format the message the same way.
        return Create(target.cknn(), message, innerException);
    }

    internal static LoadFailureException Create(string source, string message, Exception innerException)
    {
        message = PathSegment.AppendLocation(null, source, message);
        return new LoadFailureException(message, source, innerException);
    }
}
