/*
 * Reads one record using a VisitState and returns a bool; the position is passed by reference, so
 * the implementation can update the caller's value.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IRecordReader
{
    bool ReadRecord(VisitState state, ref int position);
}
