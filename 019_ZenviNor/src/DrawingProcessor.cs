/// <summary>
/// Abstract processor whose subclasses create a GuardLevel context and draw a DataSource into a
/// DrawingExportContext.
/// </summary>
internal abstract class DrawingProcessor
{
    internal abstract GuardLevel CreateContext();
    internal abstract void Draw(DrawingExportContext p0, DataSource p1);
}
