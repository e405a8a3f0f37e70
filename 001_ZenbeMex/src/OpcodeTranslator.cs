/// <summary>
/// Walks the layout items of a document and adds records for some of them to the writer. Run
/// creates the translator, whose FieldBuffer is built with a reference to it, calls
/// FieldBuffer.Process, and then passes BuildResult to the writer's SetCache, so the records added
/// during processing make up the cached result. For each current item, ProcessNext switches on its
/// code. Three codes add an image record carrying the shape flags from the tracker's state, a fixed
/// list of other codes add a plain record at the item's position, and every other code adds
/// nothing. The tracker is updated only after the record is added, so image flags reflect the state
/// before the current item. ProcessNext returns true only while the item's position is before the
/// end position of the LayoutResult2 given to Run.
/// </summary>
internal sealed class OpcodeTranslator : RecordConverterBase, IEnabled
{
    private readonly FieldBuffer buffer;
    private readonly LayoutTracker tracker;
    private readonly LayoutResult2 result;

    private OpcodeTranslator(LayoutContext4 context, LayoutResult2 result, IDocumentWriter writer) : base(writer)
    {
        buffer = new FieldBuffer(context.Document(), this);
        this.result = result;
        tracker = new LayoutTracker(context, true);
    }

    public static void Run(LayoutContext4 context, LayoutResult2 result, IDocumentWriter writer)
    {
        OpcodeTranslator translator = new OpcodeTranslator(context, result, writer);
        translator.buffer.Process();
        writer.SetCache(translator.BuildResult());
    }

    bool IEnabled.ProcessNext()
    {
        switch (buffer.GetCurrent().GetCode())
        {
            case BuiltinStyleCode.Code76:
            case BuiltinStyleCode.Code77:
            case BuiltinStyleCode.Code81:
                AddRecord(buffer.GetCurrent().GetPosition(), new RecordImage((ImageRecordData)buffer.GetCurrent().GetData()), tracker.GetState().GetShapeFormat().GetFlags());
                break;
            case BuiltinStyleCode.Code2:
            case BuiltinStyleCode.Code3:
            case BuiltinStyleCode.Code4:
            case BuiltinStyleCode.Code5:
            case BuiltinStyleCode.Code6:
            case BuiltinStyleCode.Code7:
            case BuiltinStyleCode.Code8:
            case BuiltinStyleCode.Code15:
            case BuiltinStyleCode.Code42:
            case BuiltinStyleCode.Code43:
            case BuiltinStyleCode.Code44:
            case BuiltinStyleCode.Code45:
            case BuiltinStyleCode.Code46:
            case BuiltinStyleCode.Code47:
            case BuiltinStyleCode.Code54:
            case BuiltinStyleCode.Code55:
            case BuiltinStyleCode.Code56:
            case BuiltinStyleCode.Code62:
            case BuiltinStyleCode.Code63:
            case BuiltinStyleCode.Code64:
            case BuiltinStyleCode.Code71:
            case BuiltinStyleCode.Code72:
            case BuiltinStyleCode.Code73:
            case BuiltinStyleCode.Code74:
            case BuiltinStyleCode.Code83:
            case BuiltinStyleCode.Code84:
            case BuiltinStyleCode.Code85:
            case BuiltinStyleCode.Code86:
            case BuiltinStyleCode.Code87:
            case BuiltinStyleCode.Code88:
            case BuiltinStyleCode.Code89:
            case BuiltinStyleCode.Code90:
            case BuiltinStyleCode.Code91:
            case BuiltinStyleCode.Code92:
            case BuiltinStyleCode.Code96:
            case BuiltinStyleCode.Code97:
            case BuiltinStyleCode.Code108:
            case BuiltinStyleCode.Code114:
            case BuiltinStyleCode.Code118:
                AddRecord(buffer.GetCurrent().GetPosition());
                break;
        }
        tracker.Update(buffer.GetCurrent());
        return buffer.GetCurrent().GetPosition() < result.GetEndPosition();
    }
}
