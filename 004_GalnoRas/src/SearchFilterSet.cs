/*
 * Decides whether a path at a given depth passes a set of depth ranges and a list of terms.
 * Matches first requires the depth to fall in some range, and an empty range list admits every
 * depth. It then requires the path to equal one of GetExcludedTerms, ignoring case, and an empty
 * list admits every path.
 */
using System;

using System.Collections.Generic;

internal sealed class SearchFilterSet {
    private List<RangeFilter> rangeFilters = new List<RangeFilter>();
    private List<string> includedTerms = new List<string>();
    private List<string> excludedTerms = new List<string>();

    /// <summary>
    /// With no ranges and the terms ["Docs"], ("docs", 3) gives true and ("other", 3) gives false.
    /// </summary>
    public bool Matches(string path, int depth) {
        if (!MatchesDepth(depth)) return false;

        if (GetExcludedTerms().Count == 0) return true;
        foreach (string item in GetExcludedTerms()) {
            if (TextUtilities.EqualsIgnoreCase(item, path)) return true;
        }
        return false;
    }

    private bool MatchesDepth(int depth) {
        if (rangeFilters.Count == 0) return true;
        foreach (RangeFilter item in GetRangeFilters()) {
            if (item.Contains(depth)) return true;
        }
        return false;
    }

    public List<RangeFilter> GetRangeFilters() {
	    return rangeFilters;
	}
	public void SetRangeFilters (List<RangeFilter> rangeFilters) {
	    this.rangeFilters = rangeFilters;
	}
	public List<string> GetIncludedTerms() {
	    return includedTerms;
	}
	public void SetIncludedTerms (List<string> includedTerms) {
	    this.includedTerms = includedTerms;
	}
	public List<string> GetExcludedTerms() {
	    return excludedTerms;
	}
	public void SetExcludedTerms (List<string> excludedTerms) {
	    this.excludedTerms = excludedTerms;
	}
}
