/*
 * State object with an Int32 level that applies values, other states, ranges, byte buffers and
 * offsets; the last two update a ref position.
 */
using System;
using System.Collections.Generic;

internal interface IStateMachine2 {
    Int32 GetLevel();
    void ApplyValue(Int32 value);
    void ApplyState(IStateMachine2 state);
    void SetLevel(Int32 level);
    void ApplyRange(Int32 start, Int32 end);
    void ApplyBuffer(IList<Byte> data, Int32 offset, Int32 count, ref Int32 position);
    void ApplyOffset(Int32 value, ref Int32 position);
}
