/*
 * Holds a list of render results that starts out empty; GetResults returns the list itself, not a
 * copy, so changes made through it show in IsEmpty.
 */
using System.Collections.Generic;
using SelneNo.ImageOptions;

internal sealed class RenderResultStore
{
    private List<RenderResult> results;
    public RenderResultStore() { SetResults(new List<RenderResult>()); }
    public List<RenderResult> GetResults() { return results; }
    private void SetResults(List<RenderResult> value) => results = value;
    public bool IsEmpty() { return GetResults().Count == 0; }
}
