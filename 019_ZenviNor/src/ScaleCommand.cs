/// <summary>
/// Writes the insert's X, Y and Z scale factors as doubles, in that order.
/// </summary>
internal class ScaleCommand : InsertEntityConverter
{
    protected override void OnBeforeRead()
    {
        WriteDouble(insertObject.ScaleX);
        WriteDouble(insertObject.ScaleY);
        WriteDouble(insertObject.ScaleZ);
    }
}
