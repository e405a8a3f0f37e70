/// <summary>
/// Base of the records that the record serializers read and write.
/// </summary>
internal abstract class RecordBase
{
}
