/*
 * Hands out an ImageTile over an ArraySlice3, either wrapping the parent array in place or working
 * on a private copy that ReleaseItem writes back unless ImagingOptions.aedd is set.
 */
using SelneNo;

internal sealed class ArrayPixelBuffer<T> : LockingEnumerator<T>
{
    private T[] _data;

    protected override ImageTile<T> CreateResult(ArraySlice3<T> parent)
    {
        if (!ImagingOptions.aede || parent.IsWholeArray())
        {
            _data = null;
            return new ImageTile<T>(parent.GetArray(), parent.Offset, parent.clmi, Rectangle.Empty);
        }

        // The copy is used only when aede is set and the slice is partial, and _data stays
        // non-null until release.
        _data = new T[parent.clmi];
        ArrayUtils.CopyArray(parent.GetArray(), parent.Offset, _data, 0, parent.clmi);
        return new ImageTile<T>(_data, Rectangle.Empty);
    }

    protected override void ReleaseItem(ArraySlice3<T> parent)
    {
        if (_data != null)
        {
            if (!ImagingOptions.aedd)
                ArrayUtils.CopyArray(_data, 0, parent.GetArray(), parent.Offset, parent.clmi);
            _data = null;
        }
    }
}
