/// <summary>
/// Adds index stepping in both directions to IGrid and IIntegerRegister, along with start-to-end
/// range collection by step, where each collect call returns a DataVector.
/// </summary>
internal interface IBitStream : IGrid, IIntegerRegister
{
    int GetNext(int index);

    int GetPrevious(int index);

    DataVector CollectNext(int start, int end, int step, EdgeSide side, DataVector target);

    DataVector CollectPrevious(int start, int end, int step, EdgeSide side, DataVector target);
}
