/*
 * Typed cursor that also carries the untyped cursor and the disposal marker, with a GetCurrent
 * typed as T0.
 */
using System.Runtime.CompilerServices;

internal interface ITypedEnumerator<T0> : IEnumeratorState, IDisposalMarker
{
    [SpecialName]
    T0 GetCurrent();
}
