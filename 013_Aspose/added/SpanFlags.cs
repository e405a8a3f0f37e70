using System;

/// <summary>
/// Properties of a span of pixels.
/// </summary>
[Flags]
internal enum SpanFlags
{
    Opaque = 1,
    VerticallyInvariant = 2,
}
