using System;

internal sealed class FlagsDecoder : BitFlagsBase
{
    /// <summary>
    /// Stores the value and splits it into its bit fields.
    /// </summary>
    /// <param name="_bitsPerSample">The value to split.</param>
    public override void ParseFlags(int _bitsPerSample)
    {
        this._bitsPerSample = _bitsPerSample;
        this._flags[StringTable2.Lookup(-2076538893)] = _bitsPerSample & 1;
        this._flags[StringTable2.Lookup(-2076538897)] = (_bitsPerSample >> 1) & 3;
        this._flags[StringTable2.Lookup(-2076539362)] = (_bitsPerSample >> 3) & 1;
        this._flags[StringTable2.Lookup(-2076539390)] = (_bitsPerSample >> 4) & 7;
        this._flags[StringTable2.Lookup(-2076539342)] = (_bitsPerSample >> 7) & 1;
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine((object)this._flags);
        }
    }
}
