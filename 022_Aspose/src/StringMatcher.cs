/*
 * Predicate that compares two strings and returns whether they match.
 */
using System;

internal delegate Boolean StringMatcher(String first, String second);
