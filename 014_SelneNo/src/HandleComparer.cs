/*
 * Orders text style nodes by a numeric handle. The constructor pairs the component's inputs and
 * outputs by index, up to the shorter list, and maps each input value to its output value parsed
 * as hexadecimal. Compare uses that mapped number when a node's handle is a key, and otherwise
 * parses the handle itself as hexadecimal.
 */
using System.Collections.Generic;

[Tag]
internal sealed class HandleComparer : IComparer<ITextStyleNode>
{
    private Dictionary<string, ulong> handleOrder;

    public HandleComparer(NamedComponent bloc)
    {
        this.handleOrder = new Dictionary<string, ulong>();

        var cmpOwnerHandles = bloc.GetInputs();
        var cmpHandles = bloc.GetOutputs();

        var count = System.Math.Min(cmpOwnerHandles.Count, cmpHandles.Count);
        for (var i = 0; i < count; ++i)
        {
            var ownerHandle = cmpOwnerHandles[i];
            var handle = cmpHandles[i];

            var key = ownerHandle.Value;
            var value = handle.Value;

            // Only the first pairing for a key is kept. For example, inputs ["1A","1A"] with
            // outputs ["05","09"] map "1A" to 5.
            if (!this.handleOrder.ContainsKey(key))
                this.handleOrder.Add(key, System.Convert.ToUInt64(value, 16));
        }
    }
    public int Compare(ITextStyleNode x, ITextStyleNode y)
    {
        ulong xHandleOrder;
        // With "1A" mapped to 5, a node "1A" sorts before an unmapped node "06" (6). A handle that
        // is not hexadecimal makes Convert.ToUInt64 throw FormatException.
        if (!this.handleOrder.TryGetValue(x.ObjectHandle, out xHandleOrder))
            xHandleOrder = System.Convert.ToUInt64(x.ObjectHandle, 16);

        ulong yHandleOrder;
        if (!this.handleOrder.TryGetValue(y.ObjectHandle, out yHandleOrder))
            yHandleOrder = System.Convert.ToUInt64(y.ObjectHandle, 16);

        return xHandleOrder.CompareTo(yHandleOrder);
    }
}
