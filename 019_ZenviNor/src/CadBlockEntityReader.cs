/*
 * Reads a block definition from a stream of code/value pairs into a CadBlockEntity. Visit moves
 * through the pairs using the shared codeValue field, in two loops. The first loop fills the
 * block's header fields and nested entities until a pair's value equals one marker string. The
 * second loop reads the closing attributes until it meets another marker string or a code-0 pair.
 * Nested entities come from CadReadHelper.ReadEntity and are placed by AddCadSubEntities.
 * CurrentCode then gives the caller the pair where reading stopped.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

internal sealed class CadBlockEntityReader : CadObjectVisitor2
{
    #region Fields

    /// <summary>
    /// The pair being processed. Both loops advance it, and after Visit it holds the pair that
    /// stopped reading, which CurrentCode returns.
    /// </summary>
    private CadCodeValue codeValue;

    private ICadFileFormatInfo parser;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// The codeValue given here is the first pair Visit examines; the constructor does not read
    /// ahead.
    /// </summary>
    public CadBlockEntityReader(ICadFileFormatInfo parser, CadCodeValue codeValue)
    {
        this.parser = parser;
        this.codeValue = codeValue;
    }

    #endregion

    #region Accessors

    public CadCodeValue CurrentCode()
    {
        return this.codeValue;
    }

    #endregion

    #region Public Methods and Operators

    public override void Visit(CadBlockEntity cadBlockEntity, bool isBlockEntity)
    {
        // Reset to true on every iteration. Branches that have already moved codeValue on clear
        // it, so the shared read after the switch doesn't skip a pair.
        bool isNeedReadNextCode = true;
        // The loop ends on the pair's value alone, whatever its code.
        while (this.codeValue.Value != ResourceStrings2.GetString(-923320181))
        {
            isNeedReadNextCode = true;
            switch (this.codeValue.Attribute)
            {
                case CadEntityAttribute.Cad000:
                    // A code-0 pair starts a nested entity. ReadEntity takes codeValue by ref and
                    // moves it past that entity, so the next iteration resumes there.
                    CadEntityBase cadSubEntity = CadReadHelper.ReadEntity(parser, ref codeValue, isBlockEntity, true);
                    AddCadSubEntities(cadBlockEntity, cadSubEntity);
                    isNeedReadNextCode = false;
                    break;
                case CadEntityAttribute.Cad001:
                    cadBlockEntity.XRefPathName = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad002:
                    cadBlockEntity.Name = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad004:
                    cadBlockEntity.Description = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad005:
                    cadBlockEntity.BlockHandle = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad006:
                    cadBlockEntity.Attribute6 = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad008:
                    cadBlockEntity.LayerName = this.codeValue.GetStringValue();
                    break;
                case CadEntityAttribute.Cad010:
                    // Codes 10, 20 and 30 set the X, Y and Z of the base point.
                    cadBlockEntity.BasePoint.X = this.codeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad020:
                    cadBlockEntity.BasePoint.Y = this.codeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad030:
                    cadBlockEntity.BasePoint.Z = this.codeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad048:
                    cadBlockEntity.BlockAttribute48 = this.codeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad062:
                    cadBlockEntity.BlockAttribute62 = this.codeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad067:
                    cadBlockEntity.BlockModelSegregated = this.codeValue.GetBoolValue();
                    break;
                case CadEntityAttribute.Cad070:
                    cadBlockEntity.Flags = this.codeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad071:
                    cadBlockEntity.Attribute71 = this.codeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad330:
                    cadBlockEntity.SoftOwner = this.codeValue.GetStringValue();
                    break;
                // This branch reads the next pair itself, so the common read must not run again.
                case CadEntityAttribute.Cad370:
                    cadBlockEntity.BlockAttribute370 = this.codeValue.GetShortValue();
                    this.codeValue = parser.GetVersion();
                    isNeedReadNextCode = false;
                    break;
                case CadEntityAttribute.Cad420:
                    cadBlockEntity.BlockAttribute420 = this.codeValue.GetIntValue();
                    break;
                default:

                    // Codes 1000 through 1071 inclusive go to the extended-data container, which
                    // consumes its pairs and returns the pair to continue with. Any other unknown
                    // code is skipped by the common read below.
                    if ((int)this.codeValue.Attribute >= 1000 && (int)this.codeValue.Attribute <= 1071)
                    {
                        this.codeValue = cadBlockEntity.XdataContainer.TryToAddFromXdataContainer(parser, this.codeValue);
                        isNeedReadNextCode = false;
                    }
                    break;
            }
            if (isNeedReadNextCode)
            {
                this.codeValue = parser.GetVersion();
            }
        }

        // Steps past the pair that ended the first loop before the closing section is read.
        this.codeValue = parser.GetVersion();
        // Unlike the first loop, each case here advances codeValue itself. A code-0 pair or the
        // second marker stops the loop and stays in codeValue.
        while (this.codeValue.Value != ResourceStrings2.GetString(-923320162) && this.codeValue.Attribute != CadEntityAttribute.Cad000)
        {
            switch (this.codeValue.Attribute)
            {
                case CadEntityAttribute.Cad005:
                    cadBlockEntity.EndBlockHandle = this.codeValue.GetStringValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad067:
                    cadBlockEntity.EndBlockModelSegregated = this.codeValue.GetBoolValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad048:
                    cadBlockEntity.EndBlockAttribute48 = this.codeValue.GetDoubleValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad370:
                    cadBlockEntity.EndBlockAttribute370 = this.codeValue.GetShortValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad420:
                    cadBlockEntity.EndBlockAttribute420 = this.codeValue.GetIntValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad062:
                    cadBlockEntity.EndBlockAttribute62 = this.codeValue.GetShortValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad006:
                    cadBlockEntity.EndBlockAttribute6 = this.codeValue.GetStringValue();
                    this.codeValue = parser.GetVersion();
                    break;
                case CadEntityAttribute.Cad008:
                    cadBlockEntity.EndBlockLayerName = this.codeValue.GetStringValue();
                    this.codeValue = parser.GetVersion();
                    break;
                default:
                    this.codeValue = parser.GetVersion();
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// VERTEX and SEQEND entities attach to the most recently added entity when it is a polyline,
    /// and are then kept out of the block's own list. Example: LINE, POLYLINE, VERTEX, VERTEX,
    /// SEQEND leaves LINE and POLYLINE in EntityCollection and the other three in the polyline's
    /// ChildObjects. If the list is empty or its last entity is not a polyline, they are added to
    /// the block directly.
    /// </summary>
    private void AddCadSubEntities(CadBlockEntity cadBlockEntity, CadEntityBase cadEntity)
    {
        // A null result from ReadEntity adds nothing.
        if (cadEntity == null) return;

        if (cadEntity.TypeName == CadEntityTypeName.VERTEX
            || cadEntity.TypeName == CadEntityTypeName.SEQEND)
        {
            if (cadBlockEntity.EntityCollection.Count > 0)
            {
                var cadPolylineBase = cadBlockEntity.EntityCollection[cadBlockEntity.EntityCollection.Count - 1] as CadPolylineBase;
                if (cadPolylineBase != null)
                {
                    cadPolylineBase.ChildObjects.Add(cadEntity);
                    return;
                }
            }
        }
        else if (cadEntity.TypeName == CadEntityTypeName.ATTDEF)
        {
            // The cast expects an ATTDEF-typed entity to be a CadAttDef and throws
            // InvalidCastException otherwise. Only the first ATTDEF for each Id enters AttDefs,
            // but duplicates still reach AddEntity.
            CadAttDef att = (CadAttDef)cadEntity;
            if (!cadBlockEntity.AttDefs.ContainsKey(att.Id))
                cadBlockEntity.AttDefs.Add(att.Id, att);
        }
        cadBlockEntity.AddEntity(cadEntity);
    }
}
