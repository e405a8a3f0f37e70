/*
 * Holds one lofted-surface entity as a set of typed columns and writes it out in a fixed field
 * order. The constructor sets the entity mode, creates an empty list of double values, and
 * registers one short, four double and eight boolean columns against consecutive group codes, all
 * under the same decoded name. The getters and setters only read or replace those field
 * references. WriteContent later writes base fields, the list and then every column in the order
 * they were registered, so whatever objects the fields hold at that moment are what reach the
 * output.
 */
using System.Collections.Generic;

/// <summary>
/// Lofted surfaces are smooth 3D objects defined by two or more profiles.
/// </summary>
[TagAttribute]
internal sealed partial class DwgLoftedSurface : PlaneSurfaceEntity
{
    /// <summary>
    /// Each column is created and registered with this entity as owner before the constructor
    /// returns, so a new instance already has all thirteen columns in place rather than null
    /// fields.
    /// </summary>
    public DwgLoftedSurface()
    {
        this.SetMode(DxfEntityType.LOFTEDSURFACE);
        // Starts empty with room for 16 entries; an entity that never gets values writes only the
        // header field for this list in WriteContent.
        this._childObjects = new List<DoubleProperty>(16);
        // The short column uses group code 70, the four double columns use 41 to 44, and the eight
        // boolean columns below use 290 to 297 in order A, F, C, D, E, F2, G, H.
        this._rootObject = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963110));
        this._childObjectA = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312963110));
        this._childObjectB = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312963110));
        this._childObjectC = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312963110));
        this._childObjectD = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312963110));
        this._handleA = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312963110));
        this._handleF = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, this, StringDecoder.DecodeString(312963110));
        this._handleC = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312963110));
        this._handleD = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, StringDecoder.DecodeString(312963110));
        this._handleE = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312963110));
        this._handleF2 = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, StringDecoder.DecodeString(312963110));
        this._handleG = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, this, StringDecoder.DecodeString(312963110));
        this._handleH = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad297, this, StringDecoder.DecodeString(312963110));
    }

    /// <summary>
    /// Getter and setter pairs only return or swap the field reference; a setter does not create or
    /// register a new column, it just changes which object WriteContent passes to WriteOptional.
    /// </summary>
    public BoolProperty GetHandleC()
    {
        return this._handleC;
    }

    public void SetHandleC(BoolProperty value)
    {
        this._handleC = value;
    }

    public BoolProperty GetHandleA()
    {
        return this._handleA;
    }

    public void SetHandleA(BoolProperty value)
    {
        this._handleA = value;
    }

    public BoolProperty GetHandleE()
    {
        return this._handleE;
    }

    public void SetHandleE(BoolProperty value)
    {
        this._handleE = value;
    }

    public DoubleProperty GetChildObjectB()
    {
        return this._childObjectB;
    }

    public void SetChildObjectB(DoubleProperty value)
    {
        this._childObjectB = value;
    }

    public DoubleProperty GetChildObjectD()
    {
        return this._childObjectD;
    }

    public void SetChildObjectD(DoubleProperty value)
    {
        this._childObjectD = value;
    }

    public BoolProperty GetHandleF()
    {
        return this._handleF;
    }

    public void SetHandleF(BoolProperty value)
    {
        this._handleF = value;
    }

    public ShortProperty GetRootObject()
    {
        return this._rootObject;
    }

    public void SetRootObject(ShortProperty value)
    {
        this._rootObject = value;
    }

    public BoolProperty GetHandleG()
    {
        return this._handleG;
    }

    public void SetHandleG(BoolProperty value)
    {
        this._handleG = value;
    }

    public BoolProperty GetHandleD()
    {
        return this._handleD;
    }

    public void SetHandleD(BoolProperty value)
    {
        this._handleD = value;
    }

    public BoolProperty GetHandleF2()
    {
        return this._handleF2;
    }

    public void SetHandleF2(BoolProperty value)
    {
        this._handleF2 = value;
    }

    public DoubleProperty GetChildObjectA()
    {
        return this._childObjectA;
    }

    public void SetChildObjectA(DoubleProperty value)
    {
        this._childObjectA = value;
    }

    public DoubleProperty GetChildObjectC()
    {
        return this._childObjectC;
    }

    public void SetChildObjectC(DoubleProperty value)
    {
        this._childObjectC = value;
    }

    public List<DoubleProperty> GetChildObjects()
    {
        return this._childObjects;
    }

    /// <summary>
    /// The list must not be null when WriteContent runs, because its foreach reads it directly; an
    /// empty list is fine and writes no entries.
    /// </summary>
    public void SetChildObjects(List<DoubleProperty> value)
    {
        this._childObjects = value;
    }

    public BoolProperty GetHandleH()
    {
        return this._handleH;
    }

    public void SetHandleH(BoolProperty value)
    {
        this._handleH = value;
    }

    /// <summary>
    /// A fixed kind value, independent of the column contents, identifies this record type to code
    /// that switches on DwgObjectType.
    /// </summary>
    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.LoftedSurface;
        }
    }

    /// <summary>
    /// Double dispatch: the visitor picks its handler for this record through VisitRecord19, so no
    /// type test is needed on the caller's side.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord19(this);
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        // Base entity fields and inherited properties go first, so the fields specific to this
        // type always follow them in the stream.
        this.SaveFields(writer, stream, string.Empty, false);
        this.WriteProperties(writer, stream);

        // A header field is written before the list entries, even when the list is empty.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963110), AutoCadVersion.NONE, 3, 1);
        foreach (var childObject in this.GetChildObjects())
        {
            // Every list entry is written under the text "40", one field per value, in list order.
            writer.WriteField(stream, 40.ToString(), childObject, AutoCadVersion.NONE, 3, 1);
        }

        // The optional columns follow group-code order 70, 41 to 44, then 290 to 297, matching the
        // registration order in the constructor; reordering these calls changes the order of
        // fields in the output.
        writer.WriteOptional(stream, this.GetRootObject());
        writer.WriteOptional(stream, this.GetChildObjectA());
        writer.WriteOptional(stream, this.GetChildObjectB());
        writer.WriteOptional(stream, this.GetChildObjectC());
        writer.WriteOptional(stream, this.GetChildObjectD());
        writer.WriteOptional(stream, this.GetHandleA());
        writer.WriteOptional(stream, this.GetHandleF());
        writer.WriteOptional(stream, this.GetHandleC());
        writer.WriteOptional(stream, this.GetHandleD());
        writer.WriteOptional(stream, this.GetHandleE());
        writer.WriteOptional(stream, this.GetHandleF2());
        writer.WriteOptional(stream, this.GetHandleG());
        writer.WriteOptional(stream, this.GetHandleH());

        // Extended data is written last, after all fields specific to this type.
        writer.WriteXdata(stream, base.XdataContainer);
    }
}
