internal sealed partial class DrawCommand : ResultEventArgs
{
    /// <summary>
    /// Builds a SolidColor command that carries only the code; no payload or start and end values
    /// are set here.
    /// </summary>
    internal static DrawCommand Create(string name, int code)
    {
        var command = new DrawCommand(name, ContentKind.SolidColor);
        command.SetCode(code);
        return command;
    }

    /// <summary>
    /// Builds a TextureBrush command that carries both the code and the archive payload.
    /// </summary>
    internal static DrawCommand Create(string name, ArchiveEntry payload, int code)
    {
        var command = new DrawCommand(name, ContentKind.TextureBrush);
        command.SetCode(code);
        command.SetPayload(payload);
        return command;
    }

    /// <summary>
    /// Builds a PenBrush command with only the name; no code is set.
    /// </summary>
    internal static DrawCommand CreateEmpty(string name)
    {
        var command = new DrawCommand(name, ContentKind.PenBrush);
        return command;
    }

    /// <summary>
    /// Builds a LinearGradient2Point command with a payload and start and end values, but no code.
    /// </summary>
    internal static DrawCommand Create(string name, ArchiveEntry payload, long started, long ended)
    {
        var command = new DrawCommand(name, ContentKind.LinearGradient2Point);
        command.SetPayload(payload);
        command.SetStarted(started);
        command.SetEnded(ended);
        return command;
    }

    /// <summary>
    /// The RadialGradient2Point counterpart of CreateEmpty, again with only the name.
    /// </summary>
    internal static DrawCommand CreateEmpty2(string name)
    {
        var command = new DrawCommand(name, ContentKind.RadialGradient2Point);
        return command;
    }
}
