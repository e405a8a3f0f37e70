/// <summary>
/// Returns a FieldResult and a NodeRange through two getters.
/// </summary>
internal interface IReaderPair
{
    FieldResult GetReader();

    NodeRange GetWriter();
}
