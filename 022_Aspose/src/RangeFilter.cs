/*
 * Predicate over a 64-bit start and end range plus a name.
 */
using System;

internal delegate Boolean RangeFilter(Int64 start, Int64 end, String name);
