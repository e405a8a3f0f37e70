/*
 * Predicate delegate that tests one item of type T.
 */
using System;

internal delegate Boolean ItemMatcher<T>(T item);
