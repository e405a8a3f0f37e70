/*
 * Equatable item identified by a key string and a namespace string.
 */
using System;

internal interface IKeyedBase : IEquatable<IKeyedBase>
{
  string Key();

  string Namespace();
}
