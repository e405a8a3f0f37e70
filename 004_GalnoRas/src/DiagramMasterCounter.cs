/// <summary>
/// Reports the page count as the number of masters in the diagram.
/// </summary>
internal sealed class DiagramMasterCounter : DiagramDocumentInfoLoader
{
    public override int GetPageCount
    {
        get
        {
            return GetDiagram().Masters.Count;
        }
    }
}
