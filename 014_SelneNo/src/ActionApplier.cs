/// <summary><para>Runs the steps read from a char string.</para></summary>
internal sealed class ActionApplier : ExportPipelineBase
{
    /// <summary><para>Initializes a new instance of the <see cref="ActionApplier" /> class.</para></summary>
    public ActionApplier()
        : base()
    {
    }
    /// <summary><para>Initializes a new instance of the <see cref="ActionApplier" /> class.</para></summary>
    /// <param name="items"> The items. </param>
    public ActionApplier(ItemList2 items)
        : base(items)
    {
    }
    /// <summary>
    /// <para>Runs the next step.</para>
    /// </summary>
    /// <param name="cursor">
    /// <para>
    /// The cursor to read the step from.
    /// </para>
    /// </param>
    protected override void RunStep(SequenceCursor cursor)
    {
        // The cast works only because CreateRunner always makes a CharStringReader.
        CharStringReader reader = (CharStringReader)cursor;
        ActionKind kind = reader.PeekKind();
        switch (kind)
        {
            case ActionKind.Operator:
                string name = reader.ReadOperatorName();
                // An operator with no name is logged and skipped, and nothing is sent to the sink.
                if (name == null)
                {
                    LogOnce(name);
                    return;
                }
                GetProgressSink().qta(name);
                return;
            case ActionKind.Integer:
                // Integers and reals both go to the same operand call; only the read differs.
                palette.avbj(reader.ReadNumber());
                return;
            case ActionKind.Real:
                palette.avbj(reader.ReadReal());
                return;
            // Other kinds are ignored here.
            default:
                return;
        }
    }
    /// <summary>
    /// <para>Creates the cursor over the specified buffer.</para>
    /// </summary>
    /// <param name="buffer"><para>The buffer.</para></param>
    /// <returns><para>The cursor.</para></returns>
    protected override SequenceCursor CreateRunner(ByteSegmentBuffer buffer)
    {
        return new CharStringReader(buffer);
    }
}
