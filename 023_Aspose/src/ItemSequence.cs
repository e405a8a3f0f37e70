/// <summary>
/// Sealed, memberless subclass of ProcessorBase2, tagged through ModeAttribute with SequenceMode
/// value 1.
/// </summary>
[ModeAttribute((SequenceMode)1)]
internal sealed class ItemSequence : ProcessorBase2, IItemSource, IStateHolder, IRecordContainer {
}
