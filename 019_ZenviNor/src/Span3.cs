/// <summary>
/// Mutable holder of a numeric id and two ImageCounters values marking a start and an end. The
/// constructor sets all three through the setters, and no ordering between start and end is
/// enforced.
/// </summary>
internal sealed class Span3
{
    private uint id;
    private ImageCounters start;
    private ImageCounters end;

    public Span3(uint id, ImageCounters start, ImageCounters end)
    {
        SetId(id);
        SetStart(start);
        SetEnd(end);
    }

    public uint GetId() { return id; }
    public void SetId(uint value) { this.id = value; }
    public ImageCounters GetStart() { return start; }
    public void SetStart(ImageCounters value) { this.start = value; }
    public ImageCounters GetEnd() { return end; }
    public void SetEnd(ImageCounters value) { this.end = value; }
}
