/// <summary>
/// Reads one item per step from a ValueReader2 built over the given stack and routes it by its
/// peeked kind. Text goes to Parent.vfiFd, or to LogOnce when it is null. Integers are widened to
/// double and, like reals, passed to timer.d. Any other kind is left unread and ignored.
/// </summary>
internal sealed class TagValueWriter : PipelineBase
{
    public TagValueWriter()
    {
    }

    public TagValueWriter(QZ owner) : base(owner)
    {
    }

    protected override void StepIterator(ReaderBase readerBase)
    {
        ValueReader2 reader = (ValueReader2)readerBase;
        ItemKind kind = reader.PeekKind();
        switch (kind)
        {
            case ItemKind.Text:
                {
                    var text = reader.ReadString();
                    if (text == null)
                    {
                        base.LogOnce(text);
                    }
                    else
                    {
                        base.Parent.vfiFd(text);
                    }

                    break;
                }

            case ItemKind.Integer:
                base.timer.d((double)reader.ReadInt32());
                break;
            case ItemKind.Real:
                base.timer.d(reader.ReadDouble());
                break;
        }
    }

    protected override ReaderBase CreateIterator(ByteWindowStack stack)
    {
        return new ValueReader2(stack);
    }
}
