/// <summary>
/// Reversible index operation: executing renames the index info file to targetName, and rolling
/// back renames it to originalName.
/// </summary>
internal sealed class PathRemover : OperationBase
{
    private readonly SearchIndex4 index;
    private readonly string targetName;
    private readonly string originalName;

    public PathRemover(SearchIndex4 index, string targetName, string originalName)
    {
        this.index = index;
        this.targetName = targetName;
        this.originalName = originalName;
    }

    protected override void DoExecute()
    {
        this.index.RenameInfoFile(this.targetName);
    }

    protected override void DoRollback()
    {
        this.index.RenameInfoFile(this.originalName);
    }
}
