/*
 * Builds a Queue as the collection target. Materialize stores a queue from the factory in
 * state.bwei.cpcm, and WriteItem enqueues each item onto whatever that slot holds.
 */
using System.Collections.Generic;

internal sealed class QueueCollector<T0, T1> : EnumerableProcessor<T0, T1> where T0 : Queue<T1>
{
    public QueueCollector()
    {
    }

    internal override bool IsQueueBacked()
    {
        return true;
    }

    protected override void WriteItem(in T1 item, ref WriterState state)
    {
        ((Queue<T1>) state.bwei.cpcm).Enqueue(item);
    }

    protected override void Materialize(ref ValueReader reader, [CollectionBuilder] ref WriterState state, SerializationContext context)
    {
        // A null hook counts as not handled. When the hook does handle it, no factory queue is
        // made.
        if (state.bwes()?.dlpx(ref state) == true)
        {
            return;
        }

        // A missing factory is reported through epit with fkqb.
        if (state.bwei.cpcn.fkpr == null)
        {
            ErrorReporter3.epit(state.bwei.cpcn.fkqb);
        }

        state.bwei.cpcm = state.bwei.cpcn.fkpr();
    }
}
