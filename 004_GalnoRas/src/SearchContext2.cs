/*
 * Delegate that maps an int key to a list of ints.
 */
using System.Collections.Generic;

internal delegate List<int> SearchContext2(int key);
