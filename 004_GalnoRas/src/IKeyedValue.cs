/*
 * Keyed item that adds validity and empty-value checks to IKeyedBase.
 */
using System;

internal interface IKeyedValue : IKeyedBase, IEquatable<IKeyedBase>
{
  bool IsValid();

  bool IsEmptyValue();
}
