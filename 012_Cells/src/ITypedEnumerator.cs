/*
 * Typed enumerator adding a T-typed Current method, with Release through IReleasable.
 */
using System.Runtime.CompilerServices;

internal interface ITypedEnumerator<T> : IEnumeratorBase, IReleasable
{
    [SpecialName]
    T Current();
}
