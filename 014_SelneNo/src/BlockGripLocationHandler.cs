/// <summary>
/// Sets the object's style reference and registers two columns, under group codes Cad091 and
/// Cad300, with one shared decoded label; Accept hands the instance to the visitor's VisitRecord99.
/// </summary>
internal sealed class BlockGripLocationHandler : ItemCollectionBase
{
    /// <summary>
    ///  Constructor
    /// </summary>
    public BlockGripLocationHandler()
    {
        SetStyleRef(ObjectType.BLOCKGRIPLOCATIONCOMPONENT);
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject)this, StringDecoder.DecodeString(312961857));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, (DxfObject)this, StringDecoder.DecodeString(312961857));
    }

    /// <inheritdoc />
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord99(this);
    }
}
