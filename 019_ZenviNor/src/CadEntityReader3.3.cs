/*
 * Fills CAD object models from a stream of code/value tags. Each Visit overload receives the
 * current tag in EntityCodeValue and stores it in a field or list of the object passed in. Several
 * overloads act only when GetCurrentBlockName() or CurrentSectionName matches a resource string.
 * Structures that span many tags are read by pulling more tags through OwnerLink.ReadTag(), or by
 * handing the link to a helper's ReadSection. When a read ends on a tag that was taken but not
 * used, that tag is stored in pendingCodeValue; some overloads clear pendingCodeValue instead.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects.DimAssoc;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// Handles only four tags of a hatch. Each case reads a whole repeated group from the link
    /// rather than one value, so the case alone decides how many tags are consumed.
    /// </summary>
    public override void Visit(CadHatch obj)
    {
        switch (this.EntityCodeValue.Attribute)
        {
            // hatch boundary path number
            case CadEntityAttribute.Cad091:
            {
                // The 91 value is the number of boundary paths. The tag after it is read before
                // the loop because each container's ReadSection takes the tag that starts its path
                // and returns the first tag past it, which then starts the next path. Example: a
                // value of 2 reads one tag and gives it to the first container, then gives that
                // container's returned tag to the second.
                int arraySize = this.EntityCodeValue.GetIntValue();
                this.EntityCodeValue = this.OwnerLink.ReadTag();

                for (int i = 0; i < arraySize; i++)
                {
                    CadHatchBoundaryPathContainer boundaryPath = new CadHatchBoundaryPathContainer();
                    this.EntityCodeValue = boundaryPath.ReadSection(this.OwnerLink, this.EntityCodeValue);
                    obj.BoundaryPaths.Add(boundaryPath);
                }

                // This is the tag returned by the last container, or, with a count of zero, the
                // tag read right after the count. It has been read but not used, so it goes to
                // pendingCodeValue.
                this.pendingCodeValue = this.EntityCodeValue;
            }
                break;
            // seed points size
            case CadEntityAttribute.Cad098:
            {
                // The count is stored on the object and also drives the loop, and each seed point
                // takes exactly two tags.
                obj.NumberOfSeedPoints = this.EntityCodeValue.GetIntValue();

                for (int i = 0; i < obj.NumberOfSeedPoints; i++)
                {
                    Cad2DPoint seedPoint = new Cad2DPoint();

                    // A tag whose code is not 10 here, or not 20 below, is still consumed, and
                    // that coordinate keeps whatever value the new Cad2DPoint was built with.
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad010)
                    {
                        seedPoint.X = this.EntityCodeValue.GetDoubleValue();
                    }

                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad020)
                    {
                        seedPoint.Y = this.EntityCodeValue.GetDoubleValue();
                    }

                    obj.SeedPoints.Add(seedPoint);
                }
            }

                break;
            case CadEntityAttribute.Cad078:
            // hatch pattern definition line number
            {
                // The loop count is NumberOfPatternDefinitions as obj already holds it; this case
                // reads no count from the 78 tag. With zero, nothing is read and pendingCodeValue
                // is left unchanged.
                for (int j = 0; j < obj.NumberOfPatternDefinitions; j++)
                {
                    CadHatchPatternData patternData = new CadHatchPatternData();

                    // Each definition gets a freshly read tag as its start. ReadSection's result
                    // is not kept, and pendingCodeValue is set to that same start tag on every
                    // pass.
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    patternData.ReadSection(this.EntityCodeValue, this.OwnerLink);
                    obj.PatternDefinitions.Add(patternData);
                    this.pendingCodeValue = this.EntityCodeValue;
                }
            }

                break;
            case CadEntityAttribute.Cad463:
            {
                CadReservedForFutureValues futureValue = new CadReservedForFutureValues();
                // ReadSection starts at the current 463 tag and returns the first tag beyond the
                // reserved values, which becomes pending.
                this.pendingCodeValue = futureValue.ReadSection(this.EntityCodeValue, this.OwnerLink);
                obj.ReservedForFutureValues.Add(futureValue);
            }
                break;
        }
    }

    public override void Visit(CadField obj)
    {
        // Field tags are taken only inside the block whose name matches this resource string;
        // elsewhere every tag is ignored.
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923312885))
        {
            switch (this.EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad001:
                    obj.EvaluatorId = this.EntityCodeValue.GetStringValue();
                    break;
                // Codes 6 and 7 both start a CadFieldData section. The helper reads on from the
                // link and returns the next unused tag, which becomes pending.
                case CadEntityAttribute.Cad006:
                case CadEntityAttribute.Cad007:
                    {
                        CadFieldData fieldData = new CadFieldData();
                        this.pendingCodeValue = fieldData.ReadSection(this.EntityCodeValue, this.OwnerLink);
                        obj.CadFieldData.Add(fieldData);
                    }

                    break;
                case CadEntityAttribute.Cad090:
                    obj.ChildFieldsNumber = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad091:
                    obj.Attribute91 = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad092:
                    obj.Attribute92 = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad094:
                    obj.Attribute94 = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad095:
                    obj.Attribute95 = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad096:
                    obj.Attribute96 = this.EntityCodeValue.GetIntValue();
                    break;
                case CadEntityAttribute.Cad300:
                    obj.Attribute300 = this.EntityCodeValue.GetStringValue();
                    break;
                // Codes 331 and 360 keep the raw text value, not a parsed number. Every occurrence
                // is appended, so repeated tags build a list in file order.
                case CadEntityAttribute.Cad331:
                    obj.ObjectIds.Add(this.EntityCodeValue.Value);
                    break;
                case CadEntityAttribute.Cad360:
                    obj.ChildFieldIds.Add(this.EntityCodeValue.Value);
                    break;
            }
        }
    }

    public override void VisitGeoData(CadGeoData obj)
    {
        // Only tags inside the matching block are used; all others fall through untouched.
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923312869))
        {
            switch (this.EntityCodeValue.Attribute)
            {
                // A 13 tag gives X, and the very next tag is taken as Y without checking its code.
                // One more tag is then read and, since it is not used here, stored as pending.
                case CadEntityAttribute.Cad013:
                    {
                        Cad2DPoint meshPoint = new Cad2DPoint();
                        meshPoint.X = this.EntityCodeValue.GetDoubleValue();

                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        meshPoint.Y = this.EntityCodeValue.GetDoubleValue();

                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        obj.SourceMeshPoints.Add(meshPoint);
                        this.pendingCodeValue = this.EntityCodeValue;
                    }

                    break;
                // Same pattern as code 13: X from this tag, Y from the next, and a third tag left
                // pending. The point goes to the destination list instead.
                case CadEntityAttribute.Cad014:
                    {
                        Cad2DPoint destinationMeshPoint = new Cad2DPoint();
                        destinationMeshPoint.X = this.EntityCodeValue.GetDoubleValue();

                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        destinationMeshPoint.Y = this.EntityCodeValue.GetDoubleValue();

                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        obj.DestinationMeshPoints.Add(destinationMeshPoint);
                        this.pendingCodeValue = this.EntityCodeValue;
                    }

                    break;
                // Codes 97, 98 and 99 fill three separate index lists, one value per tag. Nothing
                // here ties the lists together beyond the order in which tags arrive.
                case CadEntityAttribute.Cad097:
                    obj.FacePointIndexes1.Add(this.EntityCodeValue.GetIntValue());
                    break;
                case CadEntityAttribute.Cad098:
                    obj.FacePointIndexes2.Add(this.EntityCodeValue.GetIntValue());
                    break;
                case CadEntityAttribute.Cad099:
                    obj.FacePointIndexes3.Add(this.EntityCodeValue.GetIntValue());
                    break;
            }
        }
    }

    /// <summary>
    /// Reading is delegated to ReadDictionaryEntries, which the AcmDataDictionary overload below
    /// shares.
    /// </summary>
    public override void Visit(CadDictionaryWithDefault obj)
    {
        this.ReadDictionaryEntries(obj);
    }

    public override void Visit(CadDictionary obj)
    {
        // Tags with attribute Cad100 are excluded; other tags are used only inside the matching
        // block.
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923314067)
            && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
            {
                // Names (code 3) and owner handles (350 or 360) go to separate lists. Nothing here
                // pairs a name with its handle except the order in which they arrive.
                obj.EntryNames.Add(this.EntityCodeValue.GetStringValue());
            }

            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad350
                || this.EntityCodeValue.Attribute == CadEntityAttribute.Cad360)
            {
                // The attribute is kept with the value so that a 350 handle can still be told
                // apart from a 360 handle.
                obj.EntrySoftOwners.Add(new KeyValuePair<CadEntityAttribute, string>(this.EntityCodeValue.Attribute, this.EntityCodeValue.GetStringValue()));
            }
        }
    }

    /// <summary>
    /// Uses the same dictionary reader as CadDictionaryWithDefault.
    /// </summary>
    public override void VisitCadAcDbVisualStyleRecord(AcmDataDictionary obj)
    {
        this.ReadDictionaryEntries(obj);
    }

    public override void VisitCadAcDbTextStyleRecord(CadLayerIndex obj)
    {
        // Each of the three codes appends to its own list on obj. Codes 8 and 360 keep raw text,
        // while 90 is parsed as an integer; other codes are ignored.
        switch (this.EntityCodeValue.Attribute)
        {
            case CadEntityAttribute.Cad008:
                obj.GetLayerNames().Add(this.EntityCodeValue.Value);
                break;
            case CadEntityAttribute.Cad360:
                obj.GetNames().Add(this.EntityCodeValue.Value);
                break;
            case CadEntityAttribute.Cad090:
                obj.GetCodes().Add(this.EntityCodeValue.GetIntValue());
                break;
        }
    }

    public override void VisitCadAcDbLayerStateRecord(IdBufferObject obj)
    {
        // Only 330 values inside the matching block are kept, as raw text in file order.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad330
            && this.GetCurrentBlockName() == ResourceStrings2.GetString(-923312391))
        {
            obj.GetHandles().Add(this.EntityCodeValue.Value);
        }
    }

    public override void Visit(CadXRecord obj)
    {
        switch (this.EntityCodeValue.Attribute)
        {
            // A code 2 tag starts an attribute. Its ReadSection also gets the section name, reads
            // on from the link and returns the first tag it did not use, which becomes pending.
            case CadEntityAttribute.Cad002:
                {
                    CadObjectAttribute attribute = new CadObjectAttribute();
                    this.EntityCodeValue = attribute.ReadSection(this.OwnerLink, this.EntityCodeValue, this.CurrentSectionName);
                    obj.Attributes.Add(attribute);
                    this.pendingCodeValue = this.EntityCodeValue;
                }

                break;
            case CadEntityAttribute.Cad310:
                // The field's current value is passed in with the tag and the result replaces it,
                // so a later 310 tag is handled against what earlier ones left. Code 311 works the
                // same way.
                obj.BinaryData310 = CadEntityVisitor2.ExtractBinaryData(obj.BinaryData310, this.EntityCodeValue);
                break;
            case CadEntityAttribute.Cad311:
                obj.BinaryData311 = CadEntityVisitor2.ExtractBinaryData(obj.BinaryData311, this.EntityCodeValue);
                break;
            default:
                // Inside the matching block, any other tag except 280 and 100 is kept whole, code
                // and value together, in Objects in file order.
                if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923315848)
                    && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad280
                    && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad100
                    && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad310
                    && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad311)
                {
                    obj.Objects.Add(this.EntityCodeValue);
                }

                break;
        }
    }

    public override void Visit(CadDimAssoc obj)
    {
        // Only a code 1 tag inside the matching block starts an osnap point reference. The
        // reference reads its own following tags and returns the next unused one as pending.
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923312742)
            && this.EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            CadOsnapPointRef pointRef = new CadOsnapPointRef();
            this.pendingCodeValue = pointRef.ReadSection(this.EntityCodeValue, this.OwnerLink);
            obj.CadOsnapPointRefs.Add(pointRef);
        }
    }

    public override void VisitBreakData(CadBreakData obj)
    {
        // Every tag that reaches here inside the matching block starts a new group. The triggering
        // tag itself is not stored; reading begins with the next tag.
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313045))
        {
            this.EntityCodeValue = this.OwnerLink.ReadTag();
            List<CadParameter> parameters = new List<CadParameter>();
            // The group runs until a tag whose attribute is Cad000 or Cad100. Each tag in between
            // becomes a parameter whose type the factory picks from the tag's attribute, and is
            // then initialised from the tag. Example: three tags and then a Cad000 tag give a list
            // of three parameters, and the Cad000 tag becomes pending.
            while (this.EntityCodeValue.Attribute != CadEntityAttribute.Cad000
                && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
            {
                CadParameter parameter = CadParameterFactory.CreateParameter(this.EntityCodeValue.Attribute);
                parameter.Init(this.EntityCodeValue);
                parameters.Add(parameter);
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            // Each group is appended as one list, so BreakPointRefList holds one entry per group
            // in file order.
            obj.BreakPointRefList.Add(parameters);
            this.pendingCodeValue = this.EntityCodeValue;
        }
    }

    public override void Visit(Cad3DSolid obj)
    {
        // ReadProprietaryData consumes the run that starts at the code 1 tag and returns the next
        // tag, which is stored as pending.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            this.pendingCodeValue = this.ReadProprietaryData(obj, this.EntityCodeValue);
        }
    }

    public override void Visit(CadMesh obj)
    {
        // The meaning of code 92 depends on IsMesh10014OrNewer. If it returns true, 92 is an
        // overridden property count followed by a run of 90 types; otherwise it is the vertex
        // count.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad092)
        {
            if (obj.IsMesh10014OrNewer())
            {
                obj.OverriddenPropertyCount = this.EntityCodeValue.GetIntValue();
                // Collects consecutive 90 tags, and the first tag with another code ends the run.
                // Example: 92=2, 90=1, 90=4, 10=… gives PropertyTypes [1, 4] and leaves the 10 tag
                // pending.
                this.EntityCodeValue = this.OwnerLink.ReadTag();
                while (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
                {
                    obj.PropertyTypes.Add(this.EntityCodeValue.GetIntValue());
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                }

                this.pendingCodeValue = this.EntityCodeValue;
                // Returning here keeps the checks below from acting on the tag that ended the run,
                // which has only been set aside as pending.
                return;
            }
            else
            {
                obj.VertexCount = this.EntityCodeValue.GetIntValue();
            }
        }

        // A 10 tag starts a new vertex with Y and Z at 0, and the 20 and 30 tags that follow fill
        // in the last vertex. A 20 or 30 before any 10 gives index -1, which the List indexer
        // rejects with an exception.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad010)
        {
            double xval = this.EntityCodeValue.GetDoubleValue();
            obj.Vertices.Add(new Cad3DPoint(xval, 0, 0));
        }

        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad020)
        {
            double yval = this.EntityCodeValue.GetDoubleValue();
            obj.Vertices[obj.Vertices.Count - 1].Y = yval;
        }

        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad030)
        {
            double zval = this.EntityCodeValue.GetDoubleValue();
            obj.Vertices[obj.Vertices.Count - 1].Z = zval;
        }

        // These checks are plain ifs in sequence, not else-ifs, so when a run ends on a tag that
        // starts the next section, the following check picks it up in the same call. Example:
        // 93=3, three 90 tags, then 94=… reads the face list and then the edge section at once.
        // pendingCodeValue ends up as the tag after the last run handled.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad093)
        {
            obj.SizeOfFaceList = this.EntityCodeValue.GetIntValue();
            this.EntityCodeValue = this.OwnerLink.ReadTag();
            while (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                obj.FaceListItems.Add(this.EntityCodeValue.GetIntValue());
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            this.pendingCodeValue = this.EntityCodeValue;
        }

        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad094)
        {
            obj.EdgeCount = this.EntityCodeValue.GetIntValue();
            this.EntityCodeValue = this.OwnerLink.ReadTag();
            // Edge vertex indices are the run of 90 tags after the count, ended by the first tag
            // with another code.
            while (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                obj.VertexIndices.Add(this.EntityCodeValue.GetIntValue());
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            this.pendingCodeValue = this.EntityCodeValue;
        }

        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad095)
        {
            obj.EdgeCreaseCount = this.EntityCodeValue.GetIntValue();
            this.EntityCodeValue = this.OwnerLink.ReadTag();
            // Crease values use code 140 as the run tag, not 90.
            while (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad140)
            {
                obj.EdgeCreateValues.Add(this.EntityCodeValue.GetDoubleValue());
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            this.pendingCodeValue = this.EntityCodeValue;
        }

        // A 90 tag only reaches this check when none of the runs above consumed it. It gives the
        // sub-entity count, and the 91 tags after it are the markers.
        if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
        {
            obj.SubEntityCount = this.EntityCodeValue.GetIntValue();
            this.EntityCodeValue = this.OwnerLink.ReadTag();
            while (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad091)
            {
                obj.SubEntityMarkers.Add(this.EntityCodeValue.GetIntValue());
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            this.pendingCodeValue = this.EntityCodeValue;
        }
    }

    public override void Visit(CadHelix obj)
    {
        // Only a code 100 tag with the matching value triggers this. The spline part goes to a
        // separate CadEntityReader built on the same link, which reads the spline object's tags
        // through Accept.
        if (this.EntityCodeValue.Code == 100 && this.EntityCodeValue.Value == ResourceStrings2.GetString(-923318369))
        {
            CadEntityReader splineReader = new CadEntityReader(this.OwnerLink,
                this.EntityCodeValue.Value, CadEntityAttribute.Cad100
            );

            obj.SplineObject.Accept(splineReader);

            // The tag where the inner reader stopped has already been taken from the link, so it
            // is passed on as pending.
            this.pendingCodeValue = splineReader.GetCodeValue();
        }
    }

    public override void Visit(CadVportTableObject obj)
    {
        // Frozen-layer lists are read only in the matching section. Codes 331 and 441 each append
        // the raw value to their own list.
        if (this.CurrentSectionName == ResourceStrings2.GetString(-923315379))
        {
            switch (this.EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad331:
                    obj.SoftFrozenLayerObject.Add(this.EntityCodeValue.Value);
                    break;

                case CadEntityAttribute.Cad441:
                    obj.HardFrozenLayerObject.Add(this.EntityCodeValue.Value);
                    break;
            }
        }
    }

    public override void Visit(CadDimensionStyleTable obj)
    {
        // Within the matching section, a 70 tag is routed by Dimtfill as it stands when the tag
        // arrives. Above zero it sets Dimtfillclr; otherwise it sets StandardFlag.
        if (this.CurrentSectionName == ResourceStrings2.GetString(-923315706)
            && this.EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
        {
            if (obj.Dimtfill > 0)
            {
                obj.Dimtfillclr = this.EntityCodeValue.GetShortValue();
            }
            else
            {
                obj.StandardFlag = this.EntityCodeValue.GetShortValue();
            }
        }

        // pendingCodeValue is cleared on every call, whatever branch ran.
        this.pendingCodeValue = null;
    }

    public override void Visit(CadLineTypeTableObject obj)
    {
        // The header fields are read with one if per code in the fixed order 2, 70, 3, 72, 73, 40,
        // and each match stores its value and reads the next tag. A missing field is simply
        // skipped, but a field that arrives out of this order is not caught by an earlier check in
        // the same call.
        if (this.CurrentSectionName == ResourceStrings2.GetString(-923315243))
        {
            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad002)
            {
                obj.Name = this.EntityCodeValue.Value;
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
            {
                obj.Flags = this.EntityCodeValue.GetShortValue();
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
            {
                obj.Description = this.EntityCodeValue.Value;
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad072)
            {
                obj.AlignmentCode = this.EntityCodeValue.GetShortValue();
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            if (this.EntityCodeValue.Attribute == CadEntityAttribute.Cad073)
            {
                obj.NumberOfLinetypeElements = this.EntityCodeValue.GetShortValue();
                this.EntityCodeValue = this.OwnerLink.ReadTag();
            }

            // Elements are read only after a 40 pattern length tag; without it, the loop does not
            // run even if 73 gave a count.
            bool patternLengthRead = this.EntityCodeValue.Attribute == CadEntityAttribute.Cad040;
            if (patternLengthRead)
            {
                obj.PatternLength = this.EntityCodeValue.GetDoubleValue();
            }

            // Each element reads its tags by position, not by code: a dash length and a shape flag
            // first. A shape or text element then takes six more (shape number, style handle,
            // scale, rotation, offset X, offset Y), and a text element one more string. Example: a
            // plain dash takes 2 tags, a shape 8, a text element 9.
            for (int i = 0; patternLengthRead && i < obj.NumberOfLinetypeElements; i++)
            {
                CadLineTypeTableElement element = new CadLineTypeTableElement();
                this.EntityCodeValue = this.OwnerLink.ReadTag();
                element.DashDotLength = this.EntityCodeValue.GetDoubleValue();
                this.EntityCodeValue = this.OwnerLink.ReadTag();
                element.ShapeFlag = (CadLineTypeShapeFlag)this.EntityCodeValue.GetShortValue();
                // Either the text bit or the shape bit is enough to read the extra fields.
                if ((element.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText
                    || (element.ShapeFlag & CadLineTypeShapeFlag.IsShape) == CadLineTypeShapeFlag.IsShape)
                {
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.ShapeNumber = this.EntityCodeValue.GetShortValue();
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.StyleHandle = this.EntityCodeValue.Value;
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.Scale = this.EntityCodeValue.GetDoubleValue();
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.RotationAngle = this.EntityCodeValue.GetDoubleValue();
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.Offset.X = this.EntityCodeValue.GetDoubleValue();
                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                    element.Offset.Y = this.EntityCodeValue.GetDoubleValue();
                    if ((element.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText)
                    {
                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        element.Text = this.EntityCodeValue.Value;
                    }
                }

                // Besides the element list, each element's values are also spread into parallel
                // lists on obj.
                obj.LineTypeElements.Add(element);

                obj.DashDotLength.Add(element.DashDotLength);
                obj.LineTypeElement.Add((short)element.ShapeFlag);

                if ((element.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText
                    || (element.ShapeFlag & CadLineTypeShapeFlag.IsShape) == CadLineTypeShapeFlag.IsShape)
                {
                    obj.ShapeNumber.Add(element.ShapeNumber);
                    obj.StyleReference.Add(element.StyleHandle);
                    // The index lists record LineTypeElement.Count - 1, the position of this
                    // element in LineTypeElement; for the third element added that is 2. This lets
                    // shape data be matched to its element even though plain elements add nothing
                    // to these lists.
                    obj.ScaleLinetypeElementIndex.Add(obj.LineTypeElement.Count - 1);
                    obj.Scale.Add(element.Scale);
                    obj.RotationAngle.Add(element.RotationAngle);
                    obj.OffsetXElementIndex.Add(obj.LineTypeElement.Count - 1);
                    obj.OffsetX.Add(element.Offset.X);
                    obj.OffsetYElementIndex.Add(obj.LineTypeElement.Count - 1);
                    obj.OffsetY.Add(element.Offset.Y);

                    if ((element.ShapeFlag & CadLineTypeShapeFlag.IsText) == CadLineTypeShapeFlag.IsText)
                    {
                        obj.TextStrings.Add(element.Text);
                    }
                }
            }
        }

        // Cleared on every call, in or out of the matching section.
        this.pendingCodeValue = null;
    }

    public override void Visit(CadLwPolyline obj)
    {
        // Cleared at the start, and only the 66 case sets it again. A recursive call from that
        // case therefore clears it too, before the loop sets it at the end.
        this.pendingCodeValue = null;

        // The switch casts the numeric code to CadEntityAttribute instead of reading Attribute.
        switch ((CadEntityAttribute)this.EntityCodeValue.Code)
        {
            case CadEntityAttribute.Cad010:
                // Each new vertex also gets a bulge of 0, so Bugle stays index-aligned with
                // Coordinates. A later 42 tag overwrites the entry for the last vertex.
                obj.Coordinates.Add(new Cad2DPoint(this.EntityCodeValue.GetDoubleValue(), 0));
                obj.Bugle.Add(0);
                break;
            case CadEntityAttribute.Cad020:
                // Like code 42 below, this needs a preceding 10 tag. With no coordinates the index
                // is -1 and the List indexer throws.
                obj.Coordinates[obj.Coordinates.Count - 1].Y = this.EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad040:
                // Start and end widths are appended per tag and are not tied to a vertex index
                // here.
                obj.StartWidth.Add(this.EntityCodeValue.GetDoubleValue());
                break;
            case CadEntityAttribute.Cad041:
                obj.EndWidth.Add(this.EntityCodeValue.GetDoubleValue());
                break;
            case CadEntityAttribute.Cad042:
                obj.Bugle[obj.Coordinates.Count - 1] = this.EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad066:
            {
                bool skipKnownSections = false;
                // The loop scans on from the 66 tag until a tag whose value matches the resource
                // string or whose attribute is Cad000. skipKnownSections turns on at a value equal
                // to the Seqend type name. While it is on, tags are not dispatched, and only 10
                // and 20 are taken here, as extra points counted in PointCount and given no bulge
                // entry.
                while (this.EntityCodeValue.Value != ResourceStrings2.GetString(-923288167) && this.EntityCodeValue.Attribute != CadEntityAttribute.Cad000)
                {
                    if (this.EntityCodeValue.Code == 0 && skipKnownSections)
                    {
                        skipKnownSections = false;
                    }

                    // A 66 value other than 1 ends the scan at once after reading one more tag,
                    // which becomes pending.
                    if (this.EntityCodeValue.Code == 66 && this.EntityCodeValue.GetShortValue() != 1)
                    {
                        this.EntityCodeValue = this.OwnerLink.ReadTag();
                        break;
                    }

                    if (this.EntityCodeValue.Value == CadEntityTypeName.Seqend.ToString())
                    {
                        skipKnownSections = true;
                    }

                    // Other tags go back through this method and are handled by the cases above.
                    // Tags with code 66 are excluded, so the recursive call never reaches this
                    // case and the recursion is at most one level deep.
                    if (!skipKnownSections && this.EntityCodeValue.Code != 66)
                    {
                        this.Visit(obj);
                    }

                    int code = this.EntityCodeValue.Code;
                    // Flag is set here because code 70 has no case in the switch.
                    if (code == 70 && !skipKnownSections)
                    {
                        obj.Flag = (CadLwPolylineFlag)this.EntityCodeValue.GetShortValue();
                    }

                    if (code == 10 && skipKnownSections)
                    {
                        double xval = this.EntityCodeValue.GetDoubleValue();
                        ++obj.PointCount;
                        obj.Coordinates.Add(new Cad2DPoint(xval, 0));
                    }

                    if (code == 20 && skipKnownSections)
                    {
                        obj.Coordinates[obj.Coordinates.Count - 1].Y = this.EntityCodeValue.GetDoubleValue();
                    }

                    this.EntityCodeValue = this.OwnerLink.ReadTag();
                }

                // The tag that ended the scan has been read but not used, so it becomes pending.
                this.pendingCodeValue = this.EntityCodeValue;
            }
                break;
            // Elevation and constant width are single values, so a repeated tag overwrites the
            // earlier one.
            case CadEntityAttribute.Cad038:
                obj.Elevation = this.EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad043:
                obj.ConstantWidth = this.EntityCodeValue.GetDoubleValue();
                break;
        }
    }
}
