/*
 * Delegate that yields object key-value pairs enumerated from a source object.
 */
using System;
using System.Collections.Generic;

internal delegate IEnumerable<KeyValuePair<Object, Object>> PairEnumerator(Object source);
