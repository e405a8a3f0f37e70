/*
 * Wraps a Hashtable and reads the list of doubles stored under key 1230.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class NumericTableWrapper
{
  private Hashtable table = new Hashtable();

  internal NumericTableWrapper(Hashtable a)
  {
    this.table = a;
  }

  /// <summary>
  /// A missing key gives null; an entry of another type makes the cast throw.
  /// </summary>
  internal List<double> GetDoubleList() => (List<double>) this.table[(object) 1230];
}
