/*
 * Handles one operand from a dictionary-style byte stream per step. A string becomes the parent's
 * name, and an integer or real number is added to the timer as a double. The raw bytes consumed by
 * that step are then echoed to the parent OutputSink when one exists and is not suppressed.
 */
using System;

internal sealed class PropertyWriter : PipelineBase
{
    public PropertyWriter() : base() { }

    protected override void StepIterator(ReaderBase readerBase)
    {
        var reader = (DictionaryReader)readerBase;
        var sink = this.Parent() as OutputSink;
        var end = reader.GetPosition();

        if (sink != null)
        {
            sink.SetSuppressed(false);
        }
        switch (reader.PeekOperandKind())
        {
            case ItemKind.String:
                var name = reader.ReadStandardString();
                if (name == null)
                {
                    this.LogOnce(name);
                }
                else
                {
                    this.Parent().SetName(name);
                }

                break;
            case ItemKind.Integer:
                this.timer.Add((double)reader.ReadInteger());
                break;
            case ItemKind.Real:
                this.timer.Add(reader.ReadReal());
                break;
        }
        var newEnd = reader.GetPosition();

        // Suppression is cleared at the start of each step, so only a change made while the
        // operand was handled stops this copy of bytes from end to newEnd.
        if ((sink != null) && (!sink.IsSuppressed()))
        {
            for (var x = end; x < newEnd; x++)
            {
                sink.GetStream().WriteByte(reader.GetBuffer()[x]);
            }
        }
    }

    protected override ReaderBase CreateIterator(ByteWindowStack stack)
    {
        return new DictionaryReader(stack);
    }
}
