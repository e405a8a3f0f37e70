/// <summary>
/// Distinct bits let read, write and execute combine with bitwise or; zero is none.
/// </summary>
internal enum AccessFlags2
{
    AccessNone = 0,
    AccessRead = 1,
    AccessWrite = 2,
    AccessExecute = 4,
}
