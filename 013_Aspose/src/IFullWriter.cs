/*
 * Joins IPageSource and IBlockWriter and adds two Flush overloads, one with no argument and one
 * taking a count.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal interface IFullWriter : IPageSource, IBlockWriter
{
    void Flush();
    void Flush(int count);
}
