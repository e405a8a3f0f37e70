/// <summary>
/// Reads one token from a character-string reader and dispatches it by kind: operator names go to
/// the owner's handler, and integers and reals are passed to boxt.csys. Finish casts its cursor
/// back to CharStringReader, so it expects the cursor made by the factory override below; any other
/// cursor throws InvalidCastException.
/// </summary>
internal sealed class ActionRecordHandler : CadHandlerBase
{
    protected override void Finish(SequenceCursor item)
    {
        CharStringReader typedItem = (CharStringReader)item;
        // A kind other than operator, number or real matches no case, and nothing is done with it.
        switch (typedItem.PeekIsOperand())
        {
            case ValueKind2.Operator:
                string operatorName = typedItem.ReadOperatorName();
                if (operatorName == null)
                {
                    WarnOnce(operatorName);
                    return;
                }
                GetOwner().__nd56cd194876fd08c5d0c39ae(operatorName);
                break;
            case ValueKind2.Number:
                boxt.csys(typedItem.ReadNumber());
                break;
            case ValueKind2.Real:
                boxt.csys(typedItem.ReadDouble());
                break;
        }
    }

    protected override SequenceCursor __n8f69abda86438b3f046142c2(SegmentedBuffer sample)
    {
        SegmentedBuffer sample2 = sample;
        CharStringReader result = new CharStringReader(sample2);
        return result;
    }
}
