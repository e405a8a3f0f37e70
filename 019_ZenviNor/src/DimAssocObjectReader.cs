/// <summary>
/// Decodes a DWG dimension-association object into a CadDimAssoc. ReadBody reads the common header,
/// the associativity flags, a transform-space bit and a rotated-dimension type byte. It then reads
/// one osnap point record for each set point flag, plus a second record when the first has
/// HasLastPointRef equal to 1, and ReadTail gathers the remaining object references. ReadExtraData
/// walks those references in order: it looks for a soft owner first, then for the dimension object,
/// and then fills the id lists of the osnap records. ReadCommonData adds the association to the
/// document's object table.
/// </summary>
internal class DimAssocObjectReader : DwgObjectReader
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc dimAssoc;
    /// <summary>
    /// References in stream order, filled by ReadTail and consumed by ReadExtraData.
    /// </summary>
    private System.Collections.Generic.List<HandleEntry> entryList;

    public DimAssocObjectReader(ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssoc dimAssoc, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType type, DimensionData version) : base(dimAssoc, type, version)
    {
        this.dimAssoc = dimAssoc;
        this.SetEntryList(new System.Collections.Generic.List<HandleEntry>());
    }

    public override void ReadBody()
    {
        this.dimAssoc.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(this.dimAssoc.XdataContainer);
        this.GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        this.dimAssoc.Numreactors = this.ReadInt();
        this.GetHelpReader().__nafba8b74e603200b51aadd67();
        this.GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        // The flags are stored through fqrb and read back through fqra below, to decide how many
        // point records follow.
        this.dimAssoc.fqrb((ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag)this.ReadInt());
        this.dimAssoc.TransSpaceFlag = (short)(ReadBit() ? 1 : 0);
        this.dimAssoc.RotatedDimensionType = this.ReadByteValue();  
        // Counts how many of the four point-reference flags are set; with only the first and third
        // set, the count is 2.
        int numberOfAssociationPoints = 0;  
        if ((this.dimAssoc.fqra() & ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.FirstPointReference) == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.FirstPointReference)  
        {  
            numberOfAssociationPoints++;  
        }  
        if ((this.dimAssoc.fqra() & ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.SecondPointReference) == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.SecondPointReference)  
        {  
            numberOfAssociationPoints++;  
        }  
        if ((this.dimAssoc.fqra() & ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.ThirdPointReference) == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.ThirdPointReference)  
        {  
            numberOfAssociationPoints++;  
        }  
        if ((this.dimAssoc.fqra() & ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.FourthPointReference) == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadDimAssocAssociativityFlag.FourthPointReference)  
        {  
            numberOfAssociationPoints++;  
        }  
        // Each set flag yields one record, and a second one when that record's HasLastPointRef is
        // 1, so 2 flags give between 2 and 4 records.
        for (int i = 0; i < numberOfAssociationPoints; i++)  
        {  
            ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef osnapPoint = this.ReadOsnapPointRef();   
            this.dimAssoc.CadOsnapPointRefs.Add(osnapPoint);

            if (osnapPoint.HasLastPointRef == 1)   
            {   
                ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef osnapPoint2 = this.ReadOsnapPointRef();
                this.dimAssoc.CadOsnapPointRefs.Add(osnapPoint2);   
            }  
        }  

        this.ReadTail();
    }

    /// <summary>
    /// Reads one osnap record in this order: main-object fields (only for a nonzero object type), a
    /// discarded short, the geometry parameter, the X, Y and Z point, intersection fields (only for
    /// Intersection or ApparentIntersection), and then the bit that tells the caller whether
    /// another record follows.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef ReadOsnapPointRef()
    {
        ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef osnapPointRef = new ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef();
        osnapPointRef.fqrt((ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapObjectType)this.ReadByteValue());
        if (osnapPointRef.fqrs() != 0)
        {
            osnapPointRef.MainObjectIdsCount = this.ReadShort();
            osnapPointRef.MainObjectSubentType = this.ReadShort();
            osnapPointRef.MainObjectGsMarker = this.ReadInt();
        }
        // Read only to move past it; its value is not kept.
        this.ReadShort();
        osnapPointRef.GeometryParameter = this.ReadDoubleField();
        osnapPointRef.OsnapPoint.X = this.ReadDoubleField();
        osnapPointRef.OsnapPoint.Y = this.ReadDoubleField();
        osnapPointRef.OsnapPoint.Z = this.ReadDoubleField();
        if (osnapPointRef.fqrs() == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapObjectType.Intersection || osnapPointRef.fqrs() == ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapObjectType.ApparentIntersection)
        {
            osnapPointRef.IntersectionObjectIdsCount = this.ReadShort();
            osnapPointRef.IntersctionObjectSubentType = this.ReadShort();
            osnapPointRef.IntersctionObjectGsMarker = this.ReadInt();
            this.ReadShort();
        }
        osnapPointRef.HasLastPointRef = (short)(ReadBit() ? 1 : 0);
        return osnapPointRef;
    }

    public override void ReadExtraData(EntityCollection objects)
    {
        foreach (HandleEntry reference in this.GetEntryList())
        {
            // While IsSoftOwnerSet is false, each reference is first looked up by the relative
            // handle from ComputeRelativeHandle. A match becomes the soft owner, and that
            // reference is not used any further.
            if (!this.dimAssoc.IsSoftOwnerSet)
            {
                long softOwnerHandle = this.ComputeRelativeHandle(reference);
                DwgObjectReader softOwner = objects.FindByHandle(softOwnerHandle);
                if (softOwner != null)
                {
                    this.dimAssoc.SoftOwner = softOwner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                    continue;
                }
            }

            // Otherwise the raw handle is looked up; a DimensionObject match overwrites
            // DimensionObjectId, so the last such reference wins.
            DimensionObject dimension = objects.FindByHandle(reference.GetHandle()) as DimensionObject;
            if (dimension != null)
                this.dimAssoc.DimensionObjectId = dimension.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            else if (this.dimAssoc.IsSoftOwnerSet && !string.IsNullOrEmpty(this.dimAssoc.DimensionObjectId))
            {
                // Only a non-dimension reference that arrives after both the soft owner and a
                // dimension id are set reaches this point. Records are checked in order, main list
                // before intersection list, and the handle goes into the first list still below
                // its expected count. If record A expects one main id and record B expects two,
                // three handles go to A main, B main and B main, and a fourth is dropped.
                string handle = reference.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
                foreach (ZenviNor.FileFormats.Cad.CadObjects.DimAssoc.CadOsnapPointRef osnapPointRef in this.dimAssoc.CadOsnapPointRefs)
                {
                    if (osnapPointRef.MainObjectIdsCount > 0 && osnapPointRef.MainObjectIds.Count < osnapPointRef.MainObjectIdsCount)
                    {
                        osnapPointRef.MainObjectIds.Add(handle);
                        break;
                    }

                    if (osnapPointRef.IntersectionObjectIdsCount > 0 && osnapPointRef.IntersectionObjectIds.Count < osnapPointRef.IntersectionObjectIdsCount)
                    {
                        osnapPointRef.IntersectionObjectIds.Add(handle);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only registers the association; it does not depend on ReadExtraData having run.
    /// </summary>
    public override void ReadCommonData(CadDocument2 document)
    {
        CadDocument2 cadDocument = document;
        cadDocument.GetObjectTable().Add(dimAssoc);
    }

    protected System.Collections.Generic.List<HandleEntry> GetEntryList()
    {
        return this.entryList;
    }

    protected void SetEntryList(System.Collections.Generic.List<HandleEntry> references)
    {
        this.entryList = references;
    }

    protected override void ReadTail()
    {
        // References are read until the position comes within 24 of the stream's czfd value.
        while (GetPosition() < GetStream().czfd() - 24)
        {
            this.GetEntryList().Add(this.ReadObjectRef());
        }
    }
}
