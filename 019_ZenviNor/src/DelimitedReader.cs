/// <summary>
/// Reads bytes from a buffered stream up to a configured delimiter and prefixes them with the
/// value's name. It passes that text and the stream to the handle's reader, then sets a character
/// command built from the byte that follows. If the stream ends before the delimiter, the output is
/// a failure response.
/// </summary>
internal sealed class DelimitedReader : CodecBase3 {
    private StepStringValue value;
    internal DelimitedReader(RenderJob job, StepStringValue value) : base(job) {
        this.value = value;
    }
    internal override bool TryRead() {
        return false;
    }
    public override void Serialize(System.IO.BufferedStream stream) {
        System.Text.StringBuilder text = new System.Text.StringBuilder(value.GetName());
        int next = stream.ReadByte();
        bool terminated = false;
        // The delimiter byte is consumed but not appended, and each other byte is cast straight to
        // a char. With name "ab", stream "cd;" and ';' as delimiter, the text is "abcd".
        for (; next != -1; next = stream.ReadByte()) {
            if (next == GetHandle().GetOptions().GetDelimiter()) {
                terminated = true;
                break;
            }
            text.Append((char)next);
        }
        if (!terminated) {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        if (value == null) {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
            return;
        }
        value.ApplyOptions(GetHandle().GetOptions());
        GetHandle().styleWriter.GetReader().IndexOf(value, text.ToString(), stream);
        // At end of stream this byte is -1, and it is passed to the command as is.
        next = stream.ReadByte();
        GetHandle().SetOutput(new CharacterCommand(GetHandle(), next));
    }
}
