/// <summary>
/// Describes a field by kind, label, name, format, enabled flag and start and end values; a
/// constructor can set only the name.
/// </summary>
internal sealed class FieldDescriptor
{
    private FieldKind _kind;

    private string _label;

    private string _name;

    private string _format;

    private bool _enabled;

    private ushort _start;

    private ushort _end;

    public FieldDescriptor()
    {
    }

    public FieldDescriptor(string name)
    {
        _name = name;
    }

    internal enum FieldKind : byte
    {
        Text,
        Number,
        TimeOnly,
        DateOnly
    }
}
