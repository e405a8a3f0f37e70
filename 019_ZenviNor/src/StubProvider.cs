using System;

/// <summary>
/// Provides values that are not supported.
/// </summary>
internal sealed class StubProvider
{
    /// <summary>
    /// Gets the primary value.
    /// </summary>
    /// <returns>The primary value.</returns>
    /// <exception cref="NotImplementedException">In case of usage.</exception>
    public IntRectangle GetPrimaryValue()
    {
        // Every member of this type throws, so a caller that reaches any of them fails at once
        // with the same message.
        throw new NotImplementedException(ErrorReporter.emew(@"The conversion to SVG is replaced with conversion to .DWG format."));
    }

    /// <summary>
    /// Gets the first scale.
    /// </summary>
    /// <returns>The first scale.</returns>
    /// <exception cref="NotImplementedException">In case of usage.</exception>
    public float GetFirstScale()
    {
        // Throws the same way as the primary value, so no scale is ever returned.
        throw new NotImplementedException(ErrorReporter.emew(@"The conversion to SVG is replaced with conversion to .DWG format."));
    }

    /// <summary>
    /// Gets the second scale.
    /// </summary>
    /// <returns>The second scale.</returns>
    /// <exception cref="NotImplementedException">In case of usage.</exception>
    public float GetSecondScale()
    {
        // Throws the same way; callers must not rely on a second scale being available.
        throw new NotImplementedException(ErrorReporter.emew(@"The conversion to SVG is replaced with conversion to .DWG format."));
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The bounds.</returns>
    /// <exception cref="NotImplementedException">In case of usage.</exception>
    public IndexPair GetBounds()
    {
        // Throws the same way; no bounds are ever produced.
        throw new NotImplementedException(ErrorReporter.emew(@"The conversion to SVG is replaced with conversion to .DWG format."));
    }
}
