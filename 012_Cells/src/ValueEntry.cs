/// <summary>
/// Holds a 16-bit code, an object payload and two flags, all set once by the constructor.
/// </summary>
internal sealed class ValueEntry
{
	internal ushort Code;

	internal object Payload;

	internal bool IsEnabled;

	internal bool IsVisible;

	internal ValueEntry(ushort vtype, bool namedEditor, bool groupEditor, object refersTo)
	{
		IsEnabled = namedEditor;
		Payload = refersTo;
		Code = vtype;
		IsVisible = groupEditor;
	}
}
