/*
 * Routes a run of CAD entities read from an IPageContainer to entry objects, one for each
 * CadEntityAttribute value it knows. The constructor builds each entry with its attribute, the
 * Get/Set pairs let callers read or replace any entry, and DispatchEntities walks the container's
 * entities, handing each one to the matching entry's twa method. Cad171 is handled only as the
 * first entity, Cad304 ends the run, and any attribute without a case is read past unhandled. The
 * entity after the terminator is returned so the caller can carry on.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadEntityHandlers
{
    /// <summary>
    /// Pairs each field with the attribute of the same number, which is the attribute
    /// DispatchEntities tests before calling that field's twa. Adding an attribute therefore needs
    /// both an entry here and a case there. Most entries are CadShortEntry and some are
    /// CadStringEntry. Cad091 has a CadInt32EntityProperty and Cad140 a CadDoubleProperty, and
    /// their setters take those types.
    /// </summary>
    public CadEntityHandlers()
    {
        // This entry is used only when a dispatch run opens with a Cad171 entity.
        this.entityHandler171 = new CadShortEntry(CadEntityAttribute.Cad171);
        this.entityHandler172 = new CadShortEntry(CadEntityAttribute.Cad172);
        this.entityHandler173 = new CadShortEntry(CadEntityAttribute.Cad173);
        this.entityHandler174 = new CadShortEntry(CadEntityAttribute.Cad174);
        this.entityHandler175 = new CadShortEntry(CadEntityAttribute.Cad175);
        this.entityHandler176 = new CadShortEntry(CadEntityAttribute.Cad176);
        this.entityCollector091 = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
        this.entityHandler178 = new CadShortEntry(CadEntityAttribute.Cad178);
        this.entityHandler145 = new CadShortEntry(CadEntityAttribute.Cad145);
        this.entityFilter344 = new CadStringEntry(CadEntityAttribute.Cad344);
        this.entityFilter001 = new CadStringEntry(CadEntityAttribute.Cad001);
        this.entityFilter002 = new CadStringEntry(CadEntityAttribute.Cad002);
        this.entityFilter340 = new CadStringEntry(CadEntityAttribute.Cad340);
        this.entityFilter144 = new CadStringEntry(CadEntityAttribute.Cad144);
        this.entityHandler179 = new CadShortEntry(CadEntityAttribute.Cad179);
        this.entityFilter331 = new CadStringEntry(CadEntityAttribute.Cad331);
        this.entityFilter300 = new CadStringEntry(CadEntityAttribute.Cad300);
        this.entityFilter007 = new CadStringEntry(CadEntityAttribute.Cad007);
        this.entityCache140 = new CadDoubleProperty(CadEntityAttribute.Cad140);
        this.entityHandler170 = new CadShortEntry(CadEntityAttribute.Cad170);
        this.entityHandler064 = new CadShortEntry(CadEntityAttribute.Cad064);
        this.entityHandler063 = new CadShortEntry(CadEntityAttribute.Cad063);
        this.entityHandler069 = new CadShortEntry(CadEntityAttribute.Cad069);
        this.entityHandler065 = new CadShortEntry(CadEntityAttribute.Cad065);
        this.entityHandler066 = new CadShortEntry(CadEntityAttribute.Cad066);
        this.entityHandler068 = new CadShortEntry(CadEntityAttribute.Cad068);
        this.entityHandler279 = new CadShortEntry(CadEntityAttribute.Cad279);
        this.entityHandler275 = new CadShortEntry(CadEntityAttribute.Cad275);
        this.entityHandler276 = new CadShortEntry(CadEntityAttribute.Cad276);
        this.entityHandler278 = new CadShortEntry(CadEntityAttribute.Cad278);
        this.entityHandler283 = new CadShortEntry(CadEntityAttribute.Cad283);
        this.entityHandler289 = new CadShortEntry(CadEntityAttribute.Cad289);
        this.entityHandler285 = new CadShortEntry(CadEntityAttribute.Cad285);
        this.entityHandler286 = new CadShortEntry(CadEntityAttribute.Cad286);
        this.entityHandler288 = new CadShortEntry(CadEntityAttribute.Cad288);
        this.entityHandler092 = new CadShortEntry(CadEntityAttribute.Cad092);
        this.entityFilter301 = new CadStringEntry(CadEntityAttribute.Cad301);
        this.entityHandler093 = new CadShortEntry(CadEntityAttribute.Cad093);
        this.entityHandler090 = new CadShortEntry(CadEntityAttribute.Cad090);
        this.entityHandler094 = new CadShortEntry(CadEntityAttribute.Cad094);
        this.entityFilter302 = new CadStringEntry(CadEntityAttribute.Cad302);
        // This entry receives the Cad304 entity that ends each DispatchEntities run.
        this.entityFilter304 = new CadStringEntry(CadEntityAttribute.Cad304);
    }
    /// <summary>
    /// The accessors hand out and replace the entry objects themselves. DispatchEntities reads the
    /// fields on every call, so an entry set here receives all later entities of its attribute.
    /// Setting null makes the next dispatch of that attribute throw a NullReferenceException at the
    /// twa call.
    /// </summary>
    public CadShortEntry GetEntityHandler064() { return entityHandler064; }
    public void SetEntityHandler064(CadShortEntry value) { entityHandler064 = value; }
    public CadShortEntry GetEntityHandler063() { return entityHandler063; }
    public void SetEntityHandler063(CadShortEntry value) { entityHandler063 = value; }
    public CadShortEntry GetEntityHandler069() { return entityHandler069; }
    public void SetEntityHandler069(CadShortEntry value) { entityHandler069 = value; }
    public CadShortEntry GetEntityHandler065() { return entityHandler065; }
    public void SetEntityHandler065(CadShortEntry value) { entityHandler065 = value; }
    public CadShortEntry GetEntityHandler066() { return entityHandler066; }
    public void SetEntityHandler066(CadShortEntry value) { entityHandler066 = value; }
    public CadShortEntry GetEntityHandler068() { return entityHandler068; }
    public void SetEntityHandler068(CadShortEntry value) { entityHandler068 = value; }
    public CadShortEntry GetEntityHandler279() { return entityHandler279; }
    public void SetEntityHandler279(CadShortEntry value) { entityHandler279 = value; }
    public CadShortEntry GetEntityHandler275() { return entityHandler275; }
    public void SetEntityHandler275(CadShortEntry value) { entityHandler275 = value; }
    public CadShortEntry GetEntityHandler276() { return entityHandler276; }
    public void SetEntityHandler276(CadShortEntry value) { entityHandler276 = value; }
    public CadShortEntry GetEntityHandler278() { return entityHandler278; }
    public void SetEntityHandler278(CadShortEntry value) { entityHandler278 = value; }
    public CadShortEntry GetEntityHandler283() { return entityHandler283; }
    public void SetEntityHandler283(CadShortEntry value) { entityHandler283 = value; }
    public CadShortEntry GetEntityHandler289() { return entityHandler289; }
    public void SetEntityHandler289(CadShortEntry value) { entityHandler289 = value; }
    public CadShortEntry GetEntityHandler285() { return entityHandler285; }
    public void SetEntityHandler285(CadShortEntry value) { entityHandler285 = value; }
    public CadShortEntry GetEntityHandler286() { return entityHandler286; }
    public void SetEntityHandler286(CadShortEntry value) { entityHandler286 = value; }
    public CadShortEntry GetEntityHandler288() { return entityHandler288; }
    public void SetEntityHandler288(CadShortEntry value) { entityHandler288 = value; }
    public CadStringEntry GetEntityFilter007() { return entityFilter007; }
    public void SetEntityFilter007(CadStringEntry value) { entityFilter007 = value; }
    public CadStringEntry GetEntityFilter331() { return entityFilter331; }
    public void SetEntityFilter331(CadStringEntry value) { entityFilter331 = value; }
    public CadShortEntry GetEntityHandler179() { return entityHandler179; }
    public void SetEntityHandler179(CadShortEntry value) { entityHandler179 = value; }
    public CadStringEntry GetEntityFilter340() { return entityFilter340; }
    public void SetEntityFilter340(CadStringEntry value) { entityFilter340 = value; }
    public CadStringEntry GetEntityFilter144() { return entityFilter144; }
    public void SetEntityFilter144(CadStringEntry value) { entityFilter144 = value; }
    public CadShortEntry GetEntityHandler170() { return entityHandler170; }
    public void SetEntityHandler170(CadShortEntry value) { entityHandler170 = value; }
    public CadShortEntry GetEntityHandler171() { return entityHandler171; }
    public void SetEntityHandler171(CadShortEntry value) { entityHandler171 = value; }
    public CadShortEntry GetEntityHandler172() { return entityHandler172; }
    public void SetEntityHandler172(CadShortEntry value) { entityHandler172 = value; }
    public CadShortEntry GetEntityHandler173() { return entityHandler173; }
    public void SetEntityHandler173(CadShortEntry value) { entityHandler173 = value; }
    public CadShortEntry GetEntityHandler174() { return entityHandler174; }
    public void SetEntityHandler174(CadShortEntry value) { entityHandler174 = value; }
    public CadShortEntry GetEntityHandler175() { return entityHandler175; }
    public void SetEntityHandler175(CadShortEntry value) { entityHandler175 = value; }
    public CadShortEntry GetEntityHandler176() { return entityHandler176; }
    public void SetEntityHandler176(CadShortEntry value) { entityHandler176 = value; }
    /// <summary>
    /// Cad091 is held as a CadInt32EntityProperty, so its accessors take and return that type
    /// rather than CadShortEntry.
    /// </summary>
    public CadInt32EntityProperty GetEntityCollector091() { return entityCollector091; }
    public void SetEntityCollector091(CadInt32EntityProperty value) { entityCollector091 = value; }
    public CadShortEntry GetEntityHandler178() { return entityHandler178; }
    public void SetEntityHandler178(CadShortEntry value) { entityHandler178 = value; }
    public CadShortEntry GetEntityHandler145() { return entityHandler145; }
    public void SetEntityHandler145(CadShortEntry value) { entityHandler145 = value; }
    public CadStringEntry GetEntityFilter344() { return entityFilter344; }
    public void SetEntityFilter344(CadStringEntry value) { entityFilter344 = value; }
    /// <summary>
    /// Likewise, Cad140 is held as a CadDoubleProperty.
    /// </summary>
    public CadDoubleProperty GetEntityCache140() { return entityCache140; }
    public void SetEntityCache140(CadDoubleProperty value) { entityCache140 = value; }
    public CadShortEntry GetEntityHandler092() { return entityHandler092; }
    public void SetEntityHandler092(CadShortEntry value) { entityHandler092 = value; }
    public CadStringEntry GetEntityFilter301() { return entityFilter301; }
    public void SetEntityFilter301(CadStringEntry value) { entityFilter301 = value; }
    public CadShortEntry GetEntityHandler093() { return entityHandler093; }
    public void SetEntityHandler093(CadShortEntry value) { entityHandler093 = value; }
    public CadShortEntry GetEntityHandler090() { return entityHandler090; }
    public void SetEntityHandler090(CadShortEntry value) { entityHandler090 = value; }
    public CadStringEntry GetEntityFilter001() { return entityFilter001; }
    public void SetEntityFilter001(CadStringEntry value) { entityFilter001 = value; }
    public CadStringEntry GetEntityFilter002() { return entityFilter002; }
    public void SetEntityFilter002(CadStringEntry value) { entityFilter002 = value; }
    public CadShortEntry GetEntityHandler094() { return entityHandler094; }
    public void SetEntityHandler094(CadShortEntry value) { entityHandler094 = value; }
    public CadStringEntry GetEntityFilter300() { return entityFilter300; }
    public void SetEntityFilter300(CadStringEntry value) { entityFilter300 = value; }
    public CadStringEntry GetEntityFilter302() { return entityFilter302; }
    public void SetEntityFilter302(CadStringEntry value) { entityFilter302 = value; }
    public CadStringEntry GetEntityFilter304() { return entityFilter304; }
    public void SetEntityFilter304(CadStringEntry value) { entityFilter304 = value; }

    /// <summary>
    /// Consumes entities from the container up to and including the first Cad304 one, passing each
    /// to the entry for its attribute. The entity passed in is the first one handled, so the caller
    /// must already have read it from the same container. Each later entity comes from
    /// container.GetHeader(), which is called once per handled or skipped entity and once more
    /// after the terminator.
    /// </summary>
    internal CadEntityValue DispatchEntities(CadEntityValue entity, IPageContainer container)
    {
        // Cad171 is accepted only as the opening entity. The switch below has no case for it, so a
        // Cad171 met later falls to the default branch and is skipped. If the first entity is
        // anything else, entityHandler171 is not called and that entity goes through the loop like
        // any other.
        if (entity.GetEntityAttribute() == CadEntityAttribute.Cad171)
        {
            // Once the opening entity is handled, the next one is read so that the loop starts on
            // a new entity.
            entityHandler171.twa(entity);
            entity = container.GetHeader();
        }
        // The loop stops only on a Cad304 entity, so the container must eventually yield one.
        // Example: for Cad171, Cad064, an attribute with no case, Cad304, then E, Cad171 goes to
        // entityHandler171 and Cad064 to entityHandler064. The entity with no case is read past,
        // Cad304 goes to entityFilter304, and E is returned. A first entity of Cad304 skips the
        // loop entirely.
        while (entity.GetEntityAttribute() != CadEntityAttribute.Cad304)
        {
            // Each case calls twa on the entry built for the same attribute and then advances. The
            // order of the cases has no effect, since each label is a distinct attribute value.
            switch (entity.GetEntityAttribute())
            {
                case CadEntityAttribute.Cad172:
                    entityHandler172.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad173:
                    entityHandler173.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad174:
                    entityHandler174.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad175:
                    entityHandler175.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad176:
                    entityHandler176.twa(entity);
                    entity = container.GetHeader();
                    break;
                // Cad091 goes to the CadInt32EntityProperty entry; apart from the entry type, this
                // case works like its neighbours.
                case CadEntityAttribute.Cad091:
                    entityCollector091.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad178:
                    entityHandler178.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad144:
                    entityFilter144.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad179:
                    entityHandler179.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad145:
                    entityHandler145.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad344:
                    entityFilter344.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad170:
                    entityHandler170.twa(entity);
                    entity = container.GetHeader();
                    break;
                // Cad140 likewise goes to the CadDoubleProperty entry.
                case CadEntityAttribute.Cad140:
                    entityCache140.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad064:
                    entityHandler064.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad063:
                    entityHandler063.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad069:
                    entityHandler069.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad065:
                    entityHandler065.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad066:
                    entityHandler066.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad068:
                    entityHandler068.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad279:
                    entityHandler279.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad275:
                    entityHandler275.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad276:
                    entityHandler276.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad278:
                    entityHandler278.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad283:
                    entityHandler283.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad289:
                    entityHandler289.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad285:
                    entityHandler285.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad286:
                    entityHandler286.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad288:
                    entityHandler288.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad092:
                    entityHandler092.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad301:
                    entityFilter301.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad093:
                    entityHandler093.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad090:
                    entityHandler090.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad001:
                    entityFilter001.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad002:
                    entityFilter002.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad340:
                    entityFilter340.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad094:
                    entityHandler094.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad331:
                    entityFilter331.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad300:
                    entityFilter300.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad007:
                    entityFilter007.twa(entity);
                    entity = container.GetHeader();
                    break;
                case CadEntityAttribute.Cad302:
                    entityFilter302.twa(entity);
                    entity = container.GetHeader();
                    break;
                // Attributes with no case, including Cad171 after the first entity, are dropped.
                // The entity is read past without any twa call, and the loop moves on to the next
                // one.
                default:
                    entity = container.GetHeader();
                    break;
            }
        }
        // Here the entity is always the Cad304 one that ended the loop, so entityFilter304
        // receives exactly one entity per call.
        entityFilter304.twa(entity);
        // No entry here handles this entity; it is returned for the caller to process next.
        entity = container.GetHeader();
        return entity;
    }
}
