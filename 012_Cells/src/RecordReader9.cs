/// <summary>
/// Reads a message of tagged fields from ByteReader2 until a field number of 0 appears. Field 1
/// holds a length-prefixed body whose fields 1 to 5 fill Name, Description, Primary, Enabled and
/// Secondary, and field 10000 fills State. Unknown fields at either level are skipped by their wire
/// type.
/// </summary>
internal sealed class RecordReader9
{
    internal void ReadMessage(ByteReader2 reader)
    {
        while (true)
        {
            ReadToken text = reader.ReadTagWire();
            int key = text.fieldNumber;
            if (key == 0)
                return;
            switch (key)
            {
                case 1:
                    ReadBody(reader);
                    continue;
                case 10000:
                    // A repeated field 10000 replaces the earlier State with a fresh one.
                    State = new ShapeState();
                    State.ReadProperties(reader);
                    continue;
                default:
                    reader.SkipField(text.wireType);
                    continue;
            }
        }
    }

    private void ReadBody(ByteReader2 reader)
    {
        // The body's length prefix is consumed first; its own fields then run until field number
        // 0.
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken text = reader.ReadTagWire();
            switch (text.fieldNumber)
            {
                case 0:
                    return;
                case 1:
                    Name = reader.ReadString();
                    continue;
                case 2:
                    Description = reader.ReadString();
                    continue;
                case 3:
                    Primary = Header2.Read(reader);
                    continue;
                case 4:
                    Enabled = reader.ReadBool();
                    continue;
                case 5:
                    Secondary = Header2.Read(reader);
                    continue;
                default:
                    reader.SkipField(text.wireType);
                    continue;
            }
        }
    }

    /// <summary>
    /// Context is not set by either read method.
    /// </summary>
    internal Session Context;

    internal string Name;

    internal string Description;

    internal Header2 Primary;

    internal bool Enabled;

    internal Header2 Secondary;

    internal ShapeState State;
}
