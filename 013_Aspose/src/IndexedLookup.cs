/*
 * Reads signed short values for components through the base class's block decoding. BuildMapping
 * fills the ten-slot array m: for each component listed by the table's kox(), it stores the first
 * block whose klp() equals that component's v(). TryReadFirst and TryReadAll then read with those
 * stored blocks, so BuildMapping has to run before them. Finish calls the base SBiFv.
 */
using System;

internal sealed class IndexedLookup : SB
{
    public IndexedLookup(DecoderState state) : base(state)
    {
        this.m = new WB[10];
    }

    #region Public

    public override int ReadJagged(short[][] values)
    {
        throw (new NotSupportedException());
    }

    public override void BuildMapping()
    {
        for (int index = 0; index < this.n.GetTable().n(); index++)
        {
            int componentIndex = base.d().GetTable().kox()[index];
            SubsamplingInfo info = this.n.GetHeader().jfk()[componentIndex];
            foreach (WB block in this.n.GetBlocks().Values)
            {
                if (block.klp() == info.v())
                {
                    // The break keeps the first matching block; if none matches, the slot keeps
                    // its old value, which is null after construction.
                    this.m[info.v()] = block;
                    break;
                }
            }
        }

        this.c();
    }

    public bool TryReadFirst(ref short value)
    {
        SubsamplingInfo info = this.n.GetHeader().jfk()[0];
        // Takes the first header entry directly instead of going through kox(); its v() must be
        // below 10 to index m.
        return this.TryReadValue(ref value, this.m[info.v()]);
    }

    public bool TryReadAll(short[] values)
    {
        Wz table = this.n.GetTable();
        for (int index = 0; index < table.n(); index++)
        {
            int componentIndex = table.kox()[index];
            SubsamplingInfo info = this.n.GetHeader().jfk()[componentIndex];
            short value = 0;
            if (!this.TryReadValue(ref value, this.m[info.v()]))
            {
                // Stops at the first failure, and the entries of values already written stay
                // written.
                return false;
            }

            values[index] = value;
        }

        return true;
    }
    #endregion

    #region Private

    private bool TryReadValue(ref short value, WB block)
    {
        int category;
        if (!this.d(block, out category))
        {
            return false;
        }

        int bits = 0;
        switch (category)
        {
            // Categories 0 and 16 read no extra bits; any other category must pass SB.kae before
            // SB.kaf supplies the bit count.
            case 0:
            case 16:
                break;
            default:
                if (!SB.kae(category))
                {
                    return false;
                }

                bits = SB.kaf(category);
                break;
        }

        value = (short)SB.d(bits, category);
        return true;
    }

    #endregion

    #region Exposed

    public void Finish()
    {
        base.SBiFv();
    }

    #endregion
}
