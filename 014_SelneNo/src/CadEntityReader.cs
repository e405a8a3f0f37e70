/*
 * Holds the values of one CAD entity and fills them from a stream of group-coded attributes.
 * ReadEntity starts only when the current attribute has code Cad001, then walks a fixed order of
 * optional codes, pulling each next attribute from the IPaintSource through GetFirstColor and
 * storing it in the matching property object. Single-valued codes go into the objects the
 * constructor created, runs of Cad331 and Cad332 are appended to lists, and Cad010 fills a
 * three-part position. Paired getter and setter methods expose or replace each of these objects.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class CadEntityReader {
    private Vector3D position;
    private string name;

    /// <summary>
    /// Each property object is created with the group code that ReadEntity later matches it
    /// against; both lists start empty, so a fresh reader holds no segments or vertices.
    /// </summary>
    public CadEntityReader() {
        name = StringDecoder.DecodeString(312965063);
        origin = new ShortProperty(CadGroupCode.Cad072);
        segments = new List<StringProperty>();
        extent = new ShortProperty(CadGroupCode.Cad073);
        scale = new IntProperty(CadGroupCode.Cad091);
        anchor = new StringProperty(CadGroupCode.Cad301);
        style = new DoubleProperty(CadGroupCode.Cad040);
        position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        vertices = new List<StringProperty>();
        bounds = new ShortProperty(CadGroupCode.Cad074);
        offset = new IntProperty(CadGroupCode.Cad092);
        label = new StringProperty(CadGroupCode.Cad302);
        tint = new ShortProperty(CadGroupCode.Cad075);
    }

    public string Name() {
        return name;
    }

    public void Name(string value) {
        name = value;
    }

    public ShortProperty Origin() {
        return origin;
    }

    public void Origin(ShortProperty value) {
        origin = value;
    }

    public List<StringProperty> Segments() {
        return segments;
    }

    /// <summary>
    /// ReadEntity appends to whatever list is set here, so a list passed in gains any Cad331
    /// entries read afterwards.
    /// </summary>
    public void Segments(List<StringProperty> value) {
        segments = value;
    }

    public ShortProperty Extent() {
        return extent;
    }

    public void Extent(ShortProperty value) {
        extent = value;
    }

    public IntProperty Scale() {
        return scale;
    }

    public void Scale(IntProperty value) {
        scale = value;
    }

    public StringProperty Anchor() {
        return anchor;
    }

    public void Anchor(StringProperty value) {
        anchor = value;
    }

    public DoubleProperty Style() {
        return style;
    }

    public void Style(DoubleProperty value) {
        style = value;
    }

    public Vector3D Position() {
        return position;
    }

    public void Position(Vector3D value) {
        position = value;
    }

    public List<StringProperty> Vertices() {
        return vertices;
    }

    public void Vertices(List<StringProperty> value) {
        vertices = value;
    }

    public ShortProperty Bounds() {
        return bounds;
    }

    public void Bounds(ShortProperty value) {
        bounds = value;
    }

    public IntProperty Offset() {
        return offset;
    }

    public void Offset(IntProperty value) {
        offset = value;
    }

    public StringProperty Label() {
        return label;
    }

    public void Label(StringProperty value) {
        label = value;
    }

    public ShortProperty Tint() {
        return tint;
    }

    public void Tint(ShortProperty value) {
        tint = value;
    }

    /// <summary>
    /// Returns the first attribute it did not consume, so the caller can carry on parsing from
    /// there; if nextUnit is not Cad001 it comes back untouched and nothing is read. Example: 001,
    /// 072, 331, 331, 040, 010, 020, 030, then any other code reads origin, two segments, style and
    /// position and returns that last attribute.
    /// </summary>
    internal CadAttribute ReadEntity(CadAttribute nextUnit, IPaintSource baseUnit) {
        if (nextUnit.Attribute == CadGroupCode.Cad001) {
            nextUnit = baseUnit.GetFirstColor();

            // Each check runs once and in this order, so a code that turns up after a later code
            // has been read is not taken; it fails every later check and is returned to the
            // caller.
            if (nextUnit.Attribute == CadGroupCode.Cad072) {
                origin.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            // A new StringProperty is made for each Cad331 attribute, and the list is never
            // cleared, so calling ReadEntity again appends to earlier entries.
            while (nextUnit.Attribute == CadGroupCode.Cad331) {
                var tempUnit = new StringProperty(CadGroupCode.Cad331);
                tempUnit.Read(nextUnit);
                segments.Add(tempUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad073) {
                extent.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad091) {
                scale.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad301) {
                anchor.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad040) {
                style.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad010) {
                position.X = nextUnit.GetDoubleValue();
                nextUnit = baseUnit.GetFirstColor();

                // The two attributes after Cad010 are taken as Y and Z without checking their
                // codes, so the source must supply them straight after X.
                position.Y = nextUnit.GetDoubleValue();
                nextUnit = baseUnit.GetFirstColor();

                position.Z = nextUnit.GetDoubleValue();
                nextUnit = baseUnit.GetFirstColor();
            }

            while (nextUnit.Attribute == CadGroupCode.Cad332) {
                var tempUnit = new StringProperty(CadGroupCode.Cad332);
                tempUnit.Read(nextUnit);
                vertices.Add(tempUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad074) {
                bounds.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad092) {
                offset.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad302) {
                label.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }

            if (nextUnit.Attribute == CadGroupCode.Cad075) {
                tint.Read(nextUnit);
                nextUnit = baseUnit.GetFirstColor();
            }
        }

        return nextUnit;
    }
}
