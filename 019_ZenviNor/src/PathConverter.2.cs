/*
 * Turns the first recognised entry of an EntryCollection7 into a StoreHandle, applying a
 * Transform2 when one is given and its aynx check is false. Each entry's outer value, minus a
 * fixed base, picks the branch. 0 reads a bounds rectangle, and 1 converts a linked path through
 * onv.ConvertPath. 2 yields a new committed handle, and 3 a new flushed one. Entries with other
 * values are skipped, and the loop returns at the first match.
 */
using System;

internal static class PathConverter
{
    public static StoreHandle ConvertPath(EntryCollection7 directional, Transform2 matrix)
    {
        if (directional == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923516504));
        }
        ChildPair[] array = directional.GetEntries();
        if (array.Length == 0)
        {
            return null;
        }
        // Without a usable transform, results are returned as converted.
        if (matrix == null || matrix.aynx())
        {
            for (int i = 0; i < array.Length; i++)
            {
                switch ((int)array[i].GetOuter() - 268435456)
                {
                case 0:
                    return new StoreHandle(GeometryConverter3.ToInternal(((BoundsRecord6)array[i].GetInner()).GetBounds()));
                case 1:
                    return GeometryConverter3.ToBuffer(onv.ConvertPath(((PrimaryLinkHolder)array[i].GetInner()).GetPrimaryLink()));
                case 2:
                {
                    StoreHandle handle = new StoreHandle();
                    handle.Commit();
                    return handle;
                }
                case 3:
                {
                    StoreHandle handle = new StoreHandle();
                    handle.Flush();
                    return handle;
                }
                }
            }
            // No entry had a recognised kind, so an empty handle is returned, unlike an empty
            // collection, which yields null.
            return new StoreHandle();
        }
        // Same dispatch, with the rectangle mapped through matrix.ayoe and the shape group given
        // the matrix through PropagateToChildren before conversion.
        for (int j = 0; j < array.Length; j++)
        {
            switch ((int)array[j].GetOuter() - 268435456)
            {
            case 0:
            {
                FloatRect sourcePoint = GeometryConverter3.ToInternal(((BoundsRecord6)array[j].GetInner()).GetBounds());
                return new StoreHandle(matrix.ayoe(sourcePoint));
            }
            case 1:
            {
                ShapeGroup group = onv.ConvertPath(((PrimaryLinkHolder)array[j].GetInner()).GetPrimaryLink());
                group.PropagateToChildren(matrix);
                return GeometryConverter3.ToBuffer(group);
            }
            case 2:
            {
                StoreHandle handle = new StoreHandle();
                handle.Commit();
                return handle;
            }
            case 3:
            {
                StoreHandle handle = new StoreHandle();
                handle.Flush();
                return handle;
            }
            }
        }
        return new StoreHandle();
    }
}
