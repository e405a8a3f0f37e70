/*
 * Part of a style value that holds a cursor kind and a cursor name. Create builds an instance from
 * a value code, and the two getters return the stored fields unchanged.
 */
using Aspose.Css.Model.Type;

using Aspose.Rendering;


using Aspose.Css.Model.Value;

using Aspose.Css.Model.Extension.Cursor;

using Aspose.Css.Model.Property.UserInterface;

using Aspose.Css;

using Aspose.Css.Model;

internal sealed partial class CursorInfo : StyleValueBase
{
    private readonly CursorType cursorType;
    private string cursorName;

    internal static CursorInfo Create(ValueCodeBase value)
    {
        return new CursorInfo(value);
    }

    public string GetCursorName()
    {
        return this.cursorName;
    }

    public CursorType GetCursorKind()
    {
        return this.cursorType;
    }
}
