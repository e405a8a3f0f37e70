/*
 * Reads one semicolon-terminated token from a buffered stream and applies it to the code-pair
 * settings through the job's value reader. On success it stores the settings as options and sets a
 * character command built from the next byte as output. Reaching the end of the stream before a
 * semicolon, or having null settings, sets a failure response instead.
 */
using System.IO;
using System.Text;

/// <summary>
/// Reads a token terminated by a semicolon and applies it to the code pair settings.
/// </summary>
internal sealed class TerminatedTokenReader : CodecBase3
{
    private CodePairSettings _settings;

    internal TerminatedTokenReader(RenderJob job, CodePairSettings settings)
        : base(job)
    {
        _settings = settings;
    }

    internal override bool TryRead()
    {
        // Always false, so this codec never claims input through TryRead.
        return false;
    }

    public override void Serialize(BufferedStream stream)
    {
        StringBuilder builder = new StringBuilder();
        int value = stream.ReadByte();
        bool terminated = false;
        for (; value != -1; value = stream.ReadByte())
        {
            // Each byte becomes one char with no decoding, and the semicolon is kept in the token
            // text.
            builder.Append((char)value);
            if (value == ';')
            {
                terminated = true;
                break;
            }
        }

        // The end of the stream came before any ';', so no partial token is applied.
        if (!terminated)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }

        if (_settings == null)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }

        GetHandle().styleWriter.GetValueReader().ReadValue(_settings, builder.ToString(), stream);
        GetHandle().SetOptions(_settings);
        // This byte may be -1 at the end of the stream; it is passed to the command unchanged.
        value = stream.ReadByte();
        GetHandle().SetOutput(new CharacterCommand(GetHandle(), value));
    }
}
