using System;

/// <summary>
/// Declares no constructors, so only the implicit parameterless one exists.
/// </summary>
internal sealed partial class DecoderException : Exception
{
}
