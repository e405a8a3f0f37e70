/*
 * Declares a typed, COM-hidden collection of LotItem that adds no members.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ListOfLots : ElementCollectionBase<LotItem>
{
}
