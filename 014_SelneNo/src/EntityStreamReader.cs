/// <summary>
/// Reads entity records from the attribute stream.
/// </summary>
[Tag]
internal sealed class EntityStreamReader : RecordVisitor
{
    /// <summary>
    /// current pointer on properties
    /// </summary>
    private CadAttribute currentAttribute;

    /// <summary>
    /// enumerator on properties array
    /// </summary>
    private IPaintSource source;

    /// <summary>
    /// curOP is the attribute already read from the source; the reader keeps it as the cursor that
    /// every parsing step starts from and leaves on the next unhandled attribute.
    /// </summary>
    public EntityStreamReader(IPaintSource arrayEnumerator, CadAttribute curOP)
    {
        this.source = arrayEnumerator;
        this.currentAttribute = curOP;
    }

    /// <summary>
    /// Current attribute
    /// </summary>
    public CadAttribute GetCurrentToken()
    {
        return this.currentAttribute;
    }

    /// <summary>
    /// Parse properties
    /// </summary>
    /// <param name="settings">target settings</param>
    /// <param name="composite">image is composite indicator</param>
    public override void VisitRecord23(SettingsStore settings, bool composite)
    {
        // Marks whether the shared advance at the end of the loop body is still needed; cases that
        // have already moved the cursor clear it.
        var haveProp = true;

        // Group codes before the first terminator value fill the settings; GetFirstColor is the
        // call that fetches the next attribute from the source.
        while (this.currentAttribute.Value != StringDecoder.DecodeString(312935549))
        {
            haveProp = true;

            switch (this.currentAttribute.Attribute)
            {
                case CadGroupCode.Cad000:
                    // ReadEntity consumes the entity's own attributes and leaves the cursor on the
                    // first one it did not use, which is why the shared advance is skipped for
                    // this case.
                    var entity = this.ReadEntity(composite);

                    if (composite)
                    {
                        // composite entity
                        entity = EntityTypes.ResolveEntity(entity);
                    }

                    // A null entity from an unrecognized type name is ignored by AddEntity.
                    this.AddEntity(settings, entity);
                    haveProp = false;
                    break;

                case CadGroupCode.Cad001:
                    settings.GetSource().Value = this.currentAttribute.GetStringValue();
                    break;

                case CadGroupCode.Cad002:
                    settings.SetCaption(this.currentAttribute.GetStringValue());
                    break;

                case CadGroupCode.Cad004:
                    settings.GetTarget().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad005:
                    settings.SetTitle(this.currentAttribute.GetStringValue());
                    break;

                case CadGroupCode.Cad006:
                    settings.GetTag().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad008:
                    settings.SetName(this.currentAttribute.GetStringValue());
                    break;

                case CadGroupCode.Cad010:
                    settings.GetOptions().X = this.currentAttribute.GetDoubleValue();
                    break;

                case CadGroupCode.Cad020:
                    settings.GetOptions().Y = this.currentAttribute.GetDoubleValue();
                    break;

                case CadGroupCode.Cad030:
                    settings.GetOptions().Z = this.currentAttribute.GetDoubleValue();
                    break;

                case CadGroupCode.Cad048:
                    settings.GetScale().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad370:
                    settings.GetGain().AssignFrom(this.currentAttribute);
                    // This case advances by itself and then skips the shared advance, so the
                    // cursor still moves exactly one attribute.
                    this.currentAttribute = this.source.GetFirstColor();
                    haveProp = false;
                    break;

                case CadGroupCode.Cad062:
                    settings.GetMinimum().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad420:
                    settings.GetPrimary().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad070:
                    settings.SetLevel(this.currentAttribute.GetShortValue());
                    break;

                case CadGroupCode.Cad071:
                    settings.GetThreshold().AssignFrom(this.currentAttribute);
                    break;

                case CadGroupCode.Cad067:
                    settings.SetEnabled(this.currentAttribute.GetBoolValue());
                    break;

                case CadGroupCode.Cad330:
                    settings.GetMode().AssignFrom(this.currentAttribute);
                    break;

                default:
                    // Codes 1000 to 1071 are handed to ParseFill, which returns the attribute
                    // after the ones it consumed; other unknown codes are skipped by the shared
                    // advance.
                    if ((int) this.currentAttribute.Attribute >= 1000
                        && (int) this.currentAttribute.Attribute <= 1071)
                    {
                        //parse fill
                        this.currentAttribute = settings.GetSession().ParseFill(this.source, this.currentAttribute);
                        haveProp = false;
                    }

                    break;
            }

            // When a case has already moved the cursor, advancing again here would drop an
            // attribute.
            if (!haveProp)
            {
                continue;
            }

            // get next object properites
            this.currentAttribute = this.source.GetFirstColor();
        }

        // Steps past the terminator attribute before the second group is read.
        this.currentAttribute = this.source.GetFirstColor();
        // The second group runs until the second terminator value or an attribute with group code
        // 0; here codes 005, 067, 048, 370, 420, 062, 006 and 008 fill different settings than in
        // the first loop.
        while (this.currentAttribute.Value != StringDecoder.DecodeString(312935438) && this.currentAttribute.Attribute != 0)
        {
            switch (this.currentAttribute.Attribute)
            {
                case CadGroupCode.Cad005:
                    settings.SetLabel(this.currentAttribute.GetStringValue());
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad067:
                    settings.SetVisible(this.currentAttribute.GetBoolValue());
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad048:
                    settings.GetOffset().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad370:
                    settings.GetBias().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad420:
                    settings.GetSecondary().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad062:
                    settings.GetMaximum().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad006:
                    settings.GetNote().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                case CadGroupCode.Cad008:
                    settings.GetHint().AssignFrom(this.currentAttribute);
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

                // Unknown codes in this group are skipped, so the loop always makes progress.
                default:
                    this.currentAttribute = this.source.GetFirstColor();
                    break;

            }
        }
    }

    /// <summary>
    /// Create entity
    /// </summary>
    /// <param name="comp">image is composite indicator</param>
    private StyledElement ReadEntity(bool comp)
    {
        DxfEntityType entityType;

        // The type name comes from the current attribute's string value, and the composite flag is
        // passed on so the lookup can tell the two kinds of image apart.
        var owner = ReaderFactory.ParseObjectType(this.currentAttribute.GetStringValue(), comp, out entityType);

        if (owner == null)
        {
            // With no known type, attributes are discarded up to the next group code 0; the
            // do-while always drops the current one first.
            do
            {
                this.currentAttribute = this.source.GetFirstColor();
            }
            while (this.currentAttribute.Code != 0);

            return null;
        }

        // The first reader has an empty subclass name, so it reads the part of the entity that
        // comes before any named subclass.
        var pFile = new SubclassReader(this.source, string.Empty, CadGroupCode.Cad000);

        if (comp)
        {
            owner.AcceptReader(pFile);
        }
        else
        {
            owner.AcceptPlainReader(pFile);
        }

        this.currentAttribute = pFile.GetLastAttribute();

        // A following group code 100 names a subclass; any other code means the entity is complete
        // as read.
        if (this.currentAttribute.Code != 100)
        {
            return owner;
        }

        var ns = this.currentAttribute.Value;

        // When the registry has no entity for that subclass name, the entity read so far is
        // returned unchanged.
        StyledElement resObj = ClassRegistry.FindNamedEntity(ns);

        if (resObj == null)
        {
            return owner;
        }

        // The subclass entity takes over the data already read, then reads its own attributes with
        // a reader bound to the subclass name.
        resObj.CopyFrom(owner);

        pFile = new SubclassReader(this.source, ns, CadGroupCode.Cad000);

        if (comp)
        {
            resObj.AcceptReader(pFile);
        }
        else
        {
            resObj.AcceptPlainReader(pFile);
        }

        this.currentAttribute = pFile.GetLastAttribute();

        // Only one specific subclass name gets the extra handling below; every other subclass is
        // returned here.
        if (ns != StringDecoder.DecodeString(312960134))
        {
            return resObj;
        }

        if (this.currentAttribute.Value != StringDecoder.DecodeString(312960173))
        {
            // When the last attribute is not the expected value, a new entity from the registry
            // for the same name is filled from resObj and returned in its place.
            var attrState = ClassRegistry.FindNamedEntity(StringDecoder.DecodeString(312960134));

            attrState.CopyFrom(resObj);
            return attrState;
        }
        
        // Otherwise the same subclass reader is run once more, and the cursor is updated from
        // where it stops.
        if (comp)
        {
            resObj.AcceptReader(pFile);
        }
        else
        {
            resObj.AcceptPlainReader(pFile);
        }

        this.currentAttribute = pFile.GetLastAttribute();

        return resObj;
    }

    /// <summary>
    /// Add new sub record and parse it
    /// </summary>
    /// <param name="settings">Target settings</param>
    /// <param name="sub">Sub record</param>
    private void AddEntity(SettingsStore settings, StyledElement sub)
    {
        if (sub == null)
        {
            return;
        }

        // Vertex and sequence-end entities become children of the last entry when that entry is a
        // BoundedShape; if it is not, or there are no entries, they are added as ordinary entries.
        if ((sub.Mode() == DxfEntityType.VERTEX) || (sub.Mode() == DxfEntityType.SEQEND))
        {
            if (settings.Entries.Count > 0)
            {
                var lastShape = settings.Entries[settings.Entries.Count - 1] as BoundedShape;
                if (lastShape != null)
                {
                    lastShape.GetChildren().Add((ITextStyleNode)sub);
                    return;
                }
            }
        }
        else if (sub.Mode() == DxfEntityType.ATTDEF)
        {
            var attDef = (BlockEntity)(object)sub;

            // Attribute definitions are indexed by code, and the first one with a given code is
            // kept; every definition is still added as an entry below.
            if (!settings.GetRegistry().ContainsKey(attDef.GetCode()))
            {
                settings.GetRegistry().Add(attDef.GetCode(), attDef);
            }
        }

        settings.AddEntry(sub);
    }
}
