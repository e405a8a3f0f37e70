/// <summary>
/// Writes the shared header for the key, then the session's state as a uint, and always reports
/// success.
/// </summary>
internal sealed class EntityWriter7 : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey key, System.IO.BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(key, writer);
        SessionState session = (SessionState)(object)key;
        writer.Write((uint)session.GetState());
        return true;
    }
}
