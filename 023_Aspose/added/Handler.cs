/// <summary>
/// What a log sink or flag holder is handed on as; nothing calls a member through this type, so it
/// names none.
/// </summary>
internal interface Handler
{
}
