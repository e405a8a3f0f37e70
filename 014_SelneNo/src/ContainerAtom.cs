/*
 * Reads child boxes from the bit stream until the containing box's end, then keeps a copy of them
 * as its children.
 */
using System.Collections.Generic;

internal sealed class ContainerAtom : Box
{
    public ContainerAtom(BitStreamReader reader, ulong size, ulong startPosition) : base(BoxType.moov, size)
    {
        this.boxes = new List<Box>();

        // Compares bit positions, so the byte size is scaled by 8.
        while (reader.BitPosition() < startPosition + size * 8)
        {
            Box box = Box.Read(reader);
            this.boxes.Add(box);
        }
        
        SetChildren(new(boxes));
    }

    public string GetLabel()
    {
        return $"{BoxType}";
    }

    public List<Box> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(List<Box> value)
    {
        this.children = value;
    }

    private List<Box> boxes;
    private List<Box> children;
}
