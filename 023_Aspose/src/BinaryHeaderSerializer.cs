/*
 * Writes a two-value header, taken from the settings object, to the stream in order and reports
 * success.
 */
using System.IO;

internal sealed class BinaryHeaderSerializer : BinarySerializer
{
    public BinaryHeaderSerializer()
    {
    }

    internal override bool WriteHeader(ParentState state, Stream stream)
    {
        // The cast throws InvalidCastException unless state is a ParentStateSettings.
        ParentStateSettings settings = (ParentStateSettings)state;

        BinaryWriter writer = new BinaryWriter(stream);

        writer.Write(settings.GetFirst());
        writer.Write(settings.GetSecond());

        return true;
    }
}
