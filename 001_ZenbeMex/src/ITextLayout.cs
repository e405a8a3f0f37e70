/*
 * Declares shaping text into a caller-supplied Cluster array, resolving a style name and returning
 * a KeyedByteStore.
 */
using ZenbeMex.Shaping;

internal interface ITextLayout
{
    void RenderClusters(string text, FontRun format, bool rightToLeft, ZenbeMex.Shaping.Cluster[] output);
    string ResolveStyleName(LevelKind ch, JobStatus fontDescription);
    KeyedByteStore GetLayout();
}
