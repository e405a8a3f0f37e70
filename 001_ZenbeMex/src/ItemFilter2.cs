/*
 * Predicate over a long start and end range and a name.
 */
#nullable disable
internal delegate bool ItemFilter2(long start, long end, string name);
