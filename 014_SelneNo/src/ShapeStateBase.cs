/*
 * Holds state taken from the top of an object stack, with public getters and protected setters so
 * values are filled within the class hierarchy. Create reads an integer from the
 * PropertyDictionary on top of the stack to choose between ShapeStateBase and TreeNode2. Attach
 * passes a dictionary to an item's ccrc.
 */
using Aspose;
using System;

internal partial class ShapeStateBase
{
    protected ShapeStateBase()
    {
    }

    public static ShapeStateBase Create(ObjectStack csp, string path)
    {
        // A top that is not a PropertyDictionary, kind 2, or any kind other than 1, 3 and 4 falls
        // through to a plain ShapeStateBase.
        PropertyDictionary stackTop = csp.Peek() as PropertyDictionary;
        if (stackTop != null)
        {
            int kind = stackTop.GetInt(StringDecoder.DecodeString(312946065));
            switch (kind)
            {
                case 1:
                    return new ShapeStateBase(csp, path);
                case 3:
                    return new TreeNode2(csp);
                case 4:
                    // Kind 4 raises NotImplementedException instead of returning an object.
                    throw new NotImplementedException($"{StringDecoder.DecodeString(312946065)}{StringDecoder.DecodeString(312691584)}{kind}{StringDecoder.DecodeString(312946081)}");
                case 2:
                    break;
            }
        }
        return new ShapeStateBase(csp, path);
    }

    public int GetPriority()
    {
        return priority;
    }

    protected void SetPriority(int newStart)
    {
        priority = newStart;
    }

    public int GetLength()
    {
        return length;
    }

    protected void SetLength(int newLength)
    {
        length = newLength;
    }

    public int GetWidth()
    {
        return width;
    }

    protected void SetWidth(int newTextLength)
    {
        width = newTextLength;
    }

    public virtual int GetHeight()
    {
        return height;
    }

    protected virtual void SetHeight(int newLineLength)
    {
        height = newLineLength;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    protected void SetEnabled(bool newIsCharacterRunFont)
    {
        enabled = newIsCharacterRunFont;
    }

    public object[] GetItems()
    {
        return items;
    }

    protected void SetItems(object[] newRunData)
    {
        items = newRunData;
    }

    public TransformMatrix GetBrush()
    {
        return brush;
    }

    protected void SetBrush(TransformMatrix newTransformMatrix)
    {
        brush = newTransformMatrix;
    }

    public int GetOffset()
    {
        return offset;
    }

    protected void SetOffset(int newLevel)
    {
        offset = newLevel;
    }

    public bool HasMatchingTransform()
    {
        // True only when M22 equals the negated width and M32 equals the width; width 12 with M22
        // −12 and M32 12 passes, while M22 12 fails at once.
        float yscale = GetBrush().M22;
        if (yscale != -GetWidth())
        {
            return false;
        }
        return GetBrush().M32 == GetWidth();
    }

    public int[] GetIndexes()
    {
        return indexes;
    }

    protected void SetIndexes(int[] newXyScalesOfChars)
    {
        indexes = newXyScalesOfChars;
    }

    protected static void Attach(ShapeStateBase item, PropertyDictionary args)
    {
        // Static, so it acts on the given item and passes args to that item's ccrc.
        item.ccrc(args);
    }

    /// <summary>
    /// Priority and offset start at 1; the other fields keep type defaults until set.
    /// </summary>
    private int priority = 1;
    private int length;
    private int width;
    private int height;
    private bool enabled;
    private object[] items;
    private TransformMatrix brush;
    private int offset = 1;
    private int[] indexes;
}
