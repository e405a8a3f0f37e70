/*
 * Converts between System.Drawing PropertyItem and PropertyData by copying the id, type, length
 * and value bytes field by field. A null input gives null, and a null value array is left unset.
 * The byte array is cloned, so each object holds its own buffer and changing one does not affect
 * the other.
 */
using System;

static class PropertyItemConverter
{
    public static PropertyData ToPropertyData (System.Drawing.Imaging.PropertyItem value)
    {
        if (value == null) {
            return null;
        }

        PropertyData ret = new PropertyData ();
        ret.d (value.Id);
        ret.d (value.Type);
        ret.v (value.Len);
        if (value.Value != null) {
            ret.d ((byte[]) value.Value.Clone ());
        }

        return ret;
    }

    public static System.Drawing.Imaging.PropertyItem ToPropertyItem (PropertyData value)
    {
        if (value == null) {
            return null;
        }

        System.Drawing.Imaging.PropertyItem ret = new System.Drawing.Imaging.PropertyItem ();
        ret.Id = value.d ();
        ret.Type = value.kos ();
        ret.Len = value.v ();
        if (value.kot () != null) {
            ret.Value = (byte[]) value.kot ().Clone ();
        }

        return ret;
    }
}
