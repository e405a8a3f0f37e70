/*
 * A text layout that passes change notices to an optional listener and resolves style names
 * through a measurer built on an empty string. It creates its byte store only on the first
 * request. RenderClusters ignores the clusters and only sends the notice.
 */
using ZenbeMex.Shaping;

internal sealed class TextShaper2 : ITextLayout
{
    private KeyedByteStore layout;
    private readonly ChangeListener listener;
    private readonly TextMeasurer3 measurer;

    internal TextShaper2(ChangeListener listener)
    {
        this.listener = listener;
        this.measurer = new TextMeasurer3(string.Empty);
    }
    public void NotifyChange(string text, FontRun run, bool flag)
    {
        // With no listener, the notice is dropped.
        if (this.listener != null)
        {
            this.listener.dcqy(text, run.GetFont(), flag);
        }
    }
    public void RenderClusters(string text, FontRun run, bool flag, Cluster[] clusters)
    {
        NotifyChange(text, run, flag);
    }
    public string ResolveStyleName(LevelKind level, JobStatus status)
    {
        return this.measurer.eshs(level, status);
    }
    public KeyedByteStore GetLayout()
    {
        // Created on the first call and reused afterwards, so later calls return the same store.
        if (this.layout == null)
        {
            this.layout = new KeyedByteStore();
        }
        return this.layout;
    }
}
