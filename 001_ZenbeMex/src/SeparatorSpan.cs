/*
 * Separator span whose AUqiFcK returns EU7iFg().EU7iFz(), or 0 when EU7iFg() is null, capped at
 * Pu.h(143.5); AUqiFL3 clones it through AUqiFAK.
 */
using System;

internal sealed class SeparatorSpan : ZUq {
    internal SeparatorSpan() : base(9244) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int AUqiFcK() {
        int available = EU7iFg() != null ? EU7iFg().EU7iFz() : 0;
        int limit = Pu.h(143.5);
        return System.Math.Min(available, limit);
    }
    internal override AUq AUqiFL3() {
        AUq copy = new SeparatorSpan();
        AUqiFAK(copy);
        return copy;
    }
}
