/*
 * Collects polygon shapes from the elements it reads. Each ReadElement call runs the base reading,
 * resets the origin to the homogeneous point (0,0,0,1), and asks ImageLoader2 for an entry using
 * the element number and the version given at construction. It keeps that entry only when it is a
 * PolygonShape2. Equality adds an element-by-element comparison of the collected lists on top of
 * the base check.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed class ObjectCollectionRecord : ShapeBase
{
    private ParsedVersion version;
    private List<PolygonShape2> objects = new List<PolygonShape2>();

    public ObjectCollectionRecord(ParsedVersion version)
    {
        this.version = version;
    }

    public List<PolygonShape2> GetObjects()
    {
        return objects;
    }

    public void SetObjects(List<PolygonShape2> value)
    {
        objects = value;
    }

    public override String TagName
    {
        get { return StringDecoder.DecodeString(312958261); }
    }

    public override void ReadElement(String number, List<Int32> arr, List<Single> curt, List<String> ml)
    {
        base.ReadElement(number, arr, curt, ml);
        // The origin is reset on every element, so whatever origin the base reading set is
        // replaced.
        SetOrigin(new Vector4D(0.0, 0.0, 0.0, 1.0));
        ColorEntry entry = ImageLoader2.LoadImage(number, this.version);
        // Entries of any other type, and a null result, are dropped without error.
        if ((object)entry is PolygonShape2 shape)
            objects.Add(shape);
    }

    public override bool Equals(Object obj)
    {
        if (!base.Equals(obj))
            return false;
        ObjectCollectionRecord other = obj as ObjectCollectionRecord;
        if (null == other)
            return false;
        return ColorEntry.ListsEqual<PolygonShape2>(objects, other.objects);
    }

    public override Int32 GetHashCode()
    {
        // Only base state feeds the hash, so two records that are equal (which requires base
        // equality) still hash alike whatever their lists hold.
        return base.GetHashCode();
    }
}
