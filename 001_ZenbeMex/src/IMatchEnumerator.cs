/*
 * Enumerates matches judged by an acceptor, and is covariant in T.
 */
using System.Collections.Generic;

#nullable disable
internal interface IMatchEnumerator<out T>
{
  IEnumerable<T> EnumerateMatches(IAcceptor2<T> acceptor);
}
