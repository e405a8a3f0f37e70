/*
 * Routes named commands to handlers: each TryDispatch compares the name with fixed table strings,
 * runs the matching handler and returns true, or returns false when no name matches so the caller
 * can treat the command as unhandled.
 */
using System.Drawing.Drawing2D;

internal sealed class CommandRouter : TargetStream
{
    private ContentWriter target;
    internal CommandRouter(WordMlPropertyWriter writer, NodeVisitorBase visitor) : base(writer, visitor)
    {
    }
    protected override bool TryDispatch(string name, DocumentBuilder3 builder, ParagraphFormat3 format, PropertyBag4 properties)
    {
        if (name == StringTable.Get(1247786753))
        {
            target.Handle(builder, format, properties);
            return true;
        }
        if (name == StringTable.Get(1247382704))
        {
            ObjectLoader.Load(builder.GetDocument(), builder.GetCurrentNode());
            return true;
        }
        return false;
    }
    protected override bool TryDispatch(string name, TokenReader3 reader, ParagraphFormat3 format)
    {
        if (name == StringTable.Get(1247786753))
        {
            ContentWriter.Handle(format, reader);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Must be called before the builder overload of TryDispatch meets its first matching name,
    /// because that path calls Handle on this field.
    /// </summary>
    internal void SetTarget(ContentWriter target)
    {
        this.target = target;
    }
}
