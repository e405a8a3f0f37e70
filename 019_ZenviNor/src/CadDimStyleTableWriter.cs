/*
 * Serializes a dimension-style table record as a run of numbered group attributes. The overrides
 * give the CadOwnedObjectWriter base the type name, the attribute code for the handle (Cad105) and
 * the handle string. WriteObject writes the shared owned header first. It then writes every style
 * field in ascending code order, from Cad003 up to Cad372, split between WriteAttribute and
 * WriteOptionalAttribute calls. Dimtfill is the one field whose value decides whether other groups
 * are written.
 */
#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class CadDimStyleTableWriter : CadOwnedObjectWriter
{
    #region Properties

    /// <summary>
    /// The name is looked up in ResourceStrings2 by a numeric key. The same kind of lookup supplies
    /// the subclass marker passed to WriteOwnedHeader.
    /// </summary>
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923315659);
    }

    /// <summary>
    /// Returns Cad105 as the attribute code that goes with the handle returned by GetObjectHandle.
    /// </summary>
    protected override ZenviNor.FileFormats.Cad.CadEntityAttribute GetEntityAttribute()
    {
        return ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad105;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Reads HandleDimstyle from the record. The cast throws InvalidCastException for any other
    /// owned object, so only CadDimensionStyleTable instances may be routed to this writer.
    /// </summary>
    protected override string GetObjectHandle(ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase entity)
    {
        return ((ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable)entity).HandleDimstyle;
    }

    protected override void WriteObject(ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase entity, CadFileWriter writer)
    {
        ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable _DimensionStyle = (ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable)entity;
        // The header comes first and carries the style name, a resource-string marker and
        // StandardFlag, so all style groups follow it.
        WriteOwnedHeader(_DimensionStyle, _DimensionStyle.StyleName, ResourceStrings2.GetString(-923315706), _DimensionStyle.StandardFlag, writer);
        // Codes 003 to 007 all use the optional overload.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad003, _DimensionStyle.Dimpost);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad004, _DimensionStyle.Dimapost);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad005, _DimensionStyle.Dimblk);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad006, _DimensionStyle.Dimblk1);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad007, _DimensionStyle.Dimblk2);
        // Codes 040 to 048 use WriteAttribute with the same false argument on every call, so these
        // nine calls run for every style written.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, _DimensionStyle.Dimscale, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, _DimensionStyle.Dimasz, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, _DimensionStyle.Dimexo, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, _DimensionStyle.Dimdli, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, _DimensionStyle.Dimexe, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, _DimensionStyle.Dimrnd, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, _DimensionStyle.Dimdle, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad047, _DimensionStyle.Dimtp, false);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad048, _DimensionStyle.Dimtm, false);
        // Dimfxl, Dimjogang and later Dimtxt, Dimtsz and Dimtvp are wrapped in new double?(...).
        // That gives a nullable that always holds the value, so they take the optional overload
        // but are never null.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad049, new double?(_DimensionStyle.Dimfxl));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, new double?(_DimensionStyle.Dimjogang));
        // Both fill groups depend on Dimtfill. When it is 0 or negative, neither Cad069 nor Cad070
        // is written, so Dimtfillclr is dropped as well. For example, Dimtfill 1 writes both
        // groups and Dimtfill 0 writes neither.
        if (_DimensionStyle.Dimtfill > 0)
        {
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad069, _DimensionStyle.Dimtfill);
            writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, _DimensionStyle.Dimtfillclr);
        }
        // The codes keep rising, 071 through 079 and then 090, mixing required and optional
        // writes. Keeping the calls in this order keeps the codes ascending as they are emitted.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, _DimensionStyle.Dimtol);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, _DimensionStyle.Dimlim);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, _DimensionStyle.Dimtih);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, _DimensionStyle.Dimtoh);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad075, _DimensionStyle.Dimse1);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad076, _DimensionStyle.Dimse2);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad077, _DimensionStyle.Dimtad);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad078, _DimensionStyle.Dimzin);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad079, _DimensionStyle.Dimazin);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, _DimensionStyle.Dimarcsym);
        // Codes 140 to 148 all use the optional overload, and three of these nine values are
        // wrapped as non-null nullables.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad140, new double?(_DimensionStyle.Dimtxt));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad141, _DimensionStyle.Dimcen);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad142, new double?(_DimensionStyle.Dimtsz));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad143, _DimensionStyle.Dimaltf);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad144, _DimensionStyle.Dimlfac);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad145, new double?(_DimensionStyle.Dimtvp));
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad146, _DimensionStyle.Dimtfac);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad147, _DimensionStyle.Dimgap);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad148, _DimensionStyle.Dimaltrnd);
        // Codes 170 to 178 use WriteAttribute on every call, while 179 switches back to the
        // optional overload.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad170, _DimensionStyle.Dimalt);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad171, _DimensionStyle.Dimaltd);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad172, _DimensionStyle.Dimtofl);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad173, _DimensionStyle.Dimsah);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad174, _DimensionStyle.Dimtix);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad175, _DimensionStyle.Dimsoxd);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad176, _DimensionStyle.Dimclrd);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad177, _DimensionStyle.Dimclre);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad178, _DimensionStyle.Dimclrt);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad179, _DimensionStyle.Dimadec);
        // Codes 270 to 290 form one unbroken run of optional writes, one code per property.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad270, _DimensionStyle.Dimunit);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad271, _DimensionStyle.Dimdec);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad272, _DimensionStyle.Dimtdec);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad273, _DimensionStyle.Dimaltu);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad274, _DimensionStyle.Dimalttd);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad275, _DimensionStyle.Dimaunit);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad276, _DimensionStyle.Dimfrac);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad277, _DimensionStyle.Dimlunit);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad278, _DimensionStyle.Dimdsep);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad279, _DimensionStyle.Dimtmove);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, _DimensionStyle.Dimjust);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281, _DimensionStyle.Dimsd1);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad282, _DimensionStyle.Dimsd2);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad283, _DimensionStyle.Dimtolj);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad284, _DimensionStyle.Dimtzin);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad285, _DimensionStyle.Dimaltz);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad286, _DimensionStyle.Dimalttz);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad287, _DimensionStyle.Dimfit);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad288, _DimensionStyle.Dimupt);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad289, _DimensionStyle.Dimatfit);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, _DimensionStyle.Dimfxlon);
        // Codes 340 to 347 write Dimtxsty, Dimldrblk, the three ...Handle properties and the three
        // Dimlt... properties, all through the optional overload.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, _DimensionStyle.Dimtxsty);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad341, _DimensionStyle.Dimldrblk);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad342, _DimensionStyle.DimblkHandle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad343, _DimensionStyle.Dimblk1Handle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad344, _DimensionStyle.Dimblk2Handle);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad345, _DimensionStyle.Dimltype);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad346, _DimensionStyle.Dimltex1);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad347, _DimensionStyle.Dimltex2);
        // Nothing is written after Cad372, so a new field must be inserted at its code's place in
        // this sequence to keep the order.
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad371, _DimensionStyle.Dimlwd);
        writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad372, _DimensionStyle.Dimlwe);
    }
    #endregion
}
