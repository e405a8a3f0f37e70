/// <summary>
/// OnBeforeWrite reads three doubles into the insert's X, Y and Z scale, and OnPreLoad writes those
/// same three scales through reader in the same order.
/// </summary>
internal class InsertScaleReader:CadBlockInsertHandler
{
    protected override void OnBeforeWrite()
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insert=GetInsertObject();
        insert.ScaleX = ReadDoubleField();
        GetInsertObject().ScaleY = ReadDoubleField();
        GetInsertObject().ScaleZ = ReadDoubleField();
    }

    protected override void OnPreLoad()
    {
        reader.WriteDouble(GetInsertObject().ScaleX);
        reader.WriteDouble(GetInsertObject().ScaleY);
        reader.WriteDouble(GetInsertObject().ScaleZ);
    }
}
