/*
 * Counts, per item, how often decoding touches it and uses those counts to predict the next state,
 * so that one bit from its own range decoder can accept the guess. When there is no prediction, or
 * the bit does not decode as true, it uses the base state reader instead. Initialize takes the
 * topology, and SetDepth and TryGetRange size the count array. GetState reports a state and
 * records it, and Resize then updates the counts around the corner and sets the next prediction.
 * GetState and Resize must therefore alternate in that order.
 */
using System;

internal sealed class ContextCounter : SectionReaderBase
{
    private TriangleMeshTopology _topology;
    private int _valenceCount;
    private int[] _valences;
    private RangeDecoder _predictionDecoder = new RangeDecoder();
    private BufferState _lastState = BufferState.Invalid;
    private BufferState _predictedState = BufferState.Invalid;

    public ContextCounter()
    {
    }

    public override void Initialize(IDocumentAccessor accessor)
    {
        base.Initialize(accessor);
        _topology = accessor.GetTopology();
    }

    public override void SetDepth(int count)
    {
        _valenceCount = count;
    }

    public override bool TryGetRange(out ByteReader reader)
    {
        if (!base.TryGetRange(out reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        // If the base range or this count cannot be read, the method stops here through the helper
        // and never reads the prediction decoder's header.
        int extraCount;
        if (!reader.Read(out extraCount))
        {
            return NumericHelpers.AlwaysFalse();
        }
        _valenceCount += extraCount;
        // Array.Resize keeps the existing counts and zero-fills the new slots, and on the first
        // call it allocates the array from null.
        Array.Resize(ref _valences, _valenceCount);
        return _predictionDecoder.TryReadHeader(reader) || NumericHelpers.AlwaysFalse();
    }

    public override BufferState GetState()
    {
        if (_predictedState != BufferState.Invalid && _predictionDecoder.DecodeDefaultBit())
        {
            _lastState = _predictedState;
            return _predictedState;
        }
        _lastState = base.GetState();
        return _lastState;
    }

    public override void Resize(int corner)
    {
        int next = _topology.AdjustToMultipleOfThree(corner);
        int previous = _topology.ComputeOffset(corner);
        // Each state adds a fixed amount to the corner, next and previous items: Create and Split
        // add 1 to next and previous only, Right adds 1, 1, 2, Left adds 1, 2, 1 and End adds 2 to
        // all three. Any other state adds nothing.
        switch (_lastState)
        {
            case BufferState.Create:
            case BufferState.Split:
                _valences[_topology.GetItemSize(next)]++;
                _valences[_topology.GetItemSize(previous)] += 1;
                break;
            case BufferState.Right:
                _valences[_topology.GetItemSize(corner)]++;
                _valences[_topology.GetItemSize(next)]++;
                _valences[_topology.GetItemSize(previous)] += 2;
                break;
            case BufferState.Left:
                _valences[_topology.GetItemSize(corner)]++;
                _valences[_topology.GetItemSize(next)] += 2;
                _valences[_topology.GetItemSize(previous)] += 1;
                break;
            case BufferState.End:
                _valences[_topology.GetItemSize(corner)] += 2;
                _valences[_topology.GetItemSize(next)] += 2;
                _valences[_topology.GetItemSize(previous)] += 2;
                break;
        }
        if (_lastState == BufferState.Create || _lastState == BufferState.Right)
        {
            // pivot is the same item as next, because it repeats that computation. A count below 6
            // predicts Right and anything else predicts Create, so a count of 4 predicts Right and
            // 6 predicts Create. States other than Create and Right clear the prediction.
            int pivot = _topology.GetItemSize(_topology.AdjustToMultipleOfThree(corner));
            if (_valences[pivot] < 6)
            {
                _predictedState = BufferState.Right;
                return;
            }
            _predictedState = BufferState.Create;
            return;
        }
        _predictedState = BufferState.Invalid;
    }

    public override void MoveTo(int target, int source)
    {
        // Adds the source item's count into the target; the source keeps its own count.
        _valences[target] += _valences[source];
    }
}
