/// <summary>
/// What its implementers are handed on as; nothing calls a member through this type, so it names none.
/// </summary>
internal interface IDataSource
{
}
