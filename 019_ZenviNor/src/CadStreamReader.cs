/*
 * Writes drawing header values from EldeTix.Header.HeaderProperties to output, one override per
 * section, each in a fixed order through the inherited Write helpers. Scalar properties are taken
 * as the first element of their property list, while 3D points pass the whole list to
 * WritePoint3DHeaderValues. WriteLayerRecords is the one method that transforms data: it packs
 * eight properties into a single integer of bit fields, using ConvertCEWeightValues to turn a
 * lineweight into a small code, and then writes the remaining values normally. Nothing is tagged,
 * so the order of calls within each method sets the layout of the output.
 */
using ZenviNor.FileFormats.Cad;
using CadParameters = ZenviNor.FileFormats.Cad.CadParameters;

/// <summary>
/// The class has no fields of its own and reads everything from the shared EldeTix header, so
/// calling a method twice writes its values twice.
/// </summary>
internal class CadStreamReader : CadHeaderReader3
{
    /// <summary>
    /// Writes only the first entry stored for PSVPSCALE, as a double.
    /// </summary>
    protected override void WriteViewportSettings() => WriteDoubleHeaderValue(EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PSVPSCALE][0]);

    /// <summary>
    /// Writes the paper-space UCS block: the orthographic reference, the view as a short, the base
    /// reference, then six origin points in the order top, bottom, left, right, front, back.
    /// WriteExtentsLimits writes the model-space attributes in the same sequence.
    /// </summary>
    protected override void WriteUcsSettings()
    {
        // WriteHeaderReference also receives the attribute key, unlike the value writers, which
        // get only the value.
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORTHOREF][0], CadConsts.CadHeaderAttribute.PUCSORTHOREF);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORTHOVIEW][0]);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSBASE][0], CadConsts.CadHeaderAttribute.PUCSBASE);
        // Points pass the whole property list rather than its first element, so the point writer
        // decides how many entries it uses.
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGTOP]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGBOTTOM]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGLEFT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGRIGHT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGFRONT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PUCSORGBACK]);
    }

    /// <summary>
    /// Mirrors WriteUcsSettings using the model-space UCS attributes, then appends DIMPOST and
    /// DIMAPOST as strings.
    /// </summary>
    protected override void WriteExtentsLimits()
    {
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORTHOREF][0], CadConsts.CadHeaderAttribute.UCSORTHOREF);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORTHOVIEW][0]);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSBASE][0], CadConsts.CadHeaderAttribute.UCSBASE);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGTOP]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGBOTTOM]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGLEFT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGRIGHT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGFRONT]);
        this.WritePoint3DHeaderValues(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.UCSORGBACK]);
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMPOST][0]);
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMAPOST][0]);
    }

    /// <summary>
    /// Writes six boolean flags followed by three short values, in that order.
    /// </summary>
    protected override void WriteArrowSettings()
    {
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTOL][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLIM][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTIH][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTOH][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSE1][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSE2][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTAD][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMZIN][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMAZIN][0]);
    }

    /// <summary>
    /// Writes one double, then one bool, one short and four more bools, in this order.
    /// </summary>
    protected override void WriteDimensionColors()
    {
        this.WriteDoubleHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTRND][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALT][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTD][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTOFL][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSAH][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTIX][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSOXD][0]);
    }

    /// <summary>
    /// Most values here are shorts. DIMSD1, DIMSD2 and DIMUPT are written as booleans at their
    /// places in the sequence.
    /// </summary>
    protected override void WriteDimensionTolerances()
    {
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMADEC][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMDEC][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTDEC][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTU][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTTD][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMAUNIT][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMFRAC][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLUNIT][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMDSEP][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTMOVE][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMJUST][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSD1][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMSD2][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTOLJ][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTZIN][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTZ][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMALTTZ][0]);
        this.WriteBoolHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMUPT][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMATFIT][0]);
    }

    /// <summary>
    /// Writes only references here, each passed with its attribute key. No value writers are mixed
    /// in.
    /// </summary>
    protected override void WriteTableHeaders()
    {
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMTXSTY][0], CadConsts.CadHeaderAttribute.DIMTXSTY);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLDRBLK][0], CadConsts.CadHeaderAttribute.DIMLDRBLK);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMBLK][0], CadConsts.CadHeaderAttribute.DIMBLK);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMBLK1][0], CadConsts.CadHeaderAttribute.DIMBLK1);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMBLK2][0], CadConsts.CadHeaderAttribute.DIMBLK2);
    }

    protected override void WriteTableFooters()
    {
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLWD][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DIMLWE][0]);
    }

    /// <summary>
    /// Writes two shorts, then two strings through WriteStringParameterValue.
    /// </summary>
    protected override void WriteBlockRecords()
    {
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TSTACKALIGN][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.TSTACKSIZE][0]);
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.HYPERLINKBASE][0]);
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.STYLESHEET][0]);
    }

    /// <summary>
    /// Packs eight header properties into one integer, then writes four more values without
    /// packing. All eight are fetched first. Each is then checked against the parameter type it is
    /// expected to have, and one of any other type adds nothing, so its bits stay zero.
    /// </summary>
    protected override void WriteLayerRecords()
    {
        var cEW = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CELWEIGHT][0];
        var eC = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.ENDCAPS][0];
        var joinStyle = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.JOINSTYLE][0];
        var lWD = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.LWDISPLAY][0];
        var xEdit = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.XEDIT][0];
        var extNames = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.EXTNAMES][0];
        var pStyle = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.PSTYLEMODE][0];
        var oleStartUp = this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.OLESTARTUP][0];
        // Bit layout: bits 0-4 hold the lineweight code, ENDCAPS starts at bit 5, JOINSTYLE starts
        // at bit 7, and single flags sit at bits 9, 10, 11, 13 and 14. Bit 12 is never set here.
        // Example: CELWEIGHT 25 gives 7, ENDCAPS 1 gives 32, JOINSTYLE 2 gives 256 and LWDISPLAY
        // false gives 512, so flagsValue is 807 when the other flags add nothing.
        var flagsValue = 0;
        {
            int cEWValue;
            if (cEW is CadParameters.CadShortParameter parameter)
            {
                cEWValue = parameter.Value;
                // Only the code from ConvertCEWeightValues is stored, not the raw lineweight. That
                // code is at most 31, so it fits inside bits 0-4.
                flagsValue |= this.ConvertCEWeightValues(cEWValue);
            }

            CadParameters.CadShortParameter end;
            if ((end = eC as CadParameters.CadShortParameter) != null)
            {
                var eCValue = end.Value;
                // ENDCAPS is shifted as it is, with no mapping or masking: 1 becomes 32 and 2
                // becomes 64.
                flagsValue |= eCValue << 5;
            }

            CadParameters.CadShortParameter join;
            if ((join = joinStyle as CadParameters.CadShortParameter) != null)
            {
                var jValue = join.Value;
                // JOINSTYLE is also shifted as it is: 1 becomes 128 and 3 becomes 384.
                flagsValue |= jValue << 7;
            }

            CadParameters.CadBoolParameter lWBool;
            if ((lWBool = lWD as CadParameters.CadBoolParameter) != null)
            {
                // This flag is inverted: bit 9 is set when LWDISPLAY is false.
                if (!lWBool.Value)
                {
                    flagsValue |= 1 << 9;
                }
            }

            CadParameters.CadBoolParameter xBool;
            if ((xBool = xEdit as CadParameters.CadBoolParameter) != null)
            {
                // Inverted like LWDISPLAY: bit 10 is set when XEDIT is false.
                if (!xBool.Value)
                {
                    flagsValue |= 1 << 10;
                }
            }

            CadParameters.CadBoolParameter extBool;
            if ((extBool = extNames as CadParameters.CadBoolParameter) != null)
            {
                // From here on the bits follow the value directly: bit 11 is set when EXTNAMES is
                // true.
                if (extBool.Value)
                {
                    flagsValue |= 1 << 11;
                }
            }

            CadParameters.CadBoolParameter psBool;
            if ((psBool = pStyle as CadParameters.CadBoolParameter) != null)
            {
                // PSTYLEMODE true sets bit 13, which adds 8192.
                if (psBool.Value)
                {
                    flagsValue |= 1 << 13;
                }
            }

            CadParameters.CadBoolParameter osBool;
            if ((osBool = oleStartUp as CadParameters.CadBoolParameter) != null)
            {
                // OLESTARTUP true sets bit 14, which adds 16384.
                if (osBool.Value)
                {
                    flagsValue |= 1 << 14;
                }
            }
        }
        // The packed integer is written once, ahead of the unpacked values that follow it.
        this.WriteInteger(flagsValue);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.INSUNITS][0]);
        this.WriteShortHeaderValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.CEPSNTYPE][0]);
        // The two GUID properties are written as plain strings.
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.FINGERPRINTGUID][0]);
        this.WriteStringParameterValue(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.VERSIONGUID][0]);
    }

    /// <summary>
    /// Writes three dictionary references in the order layouts, plot settings, plot styles, each
    /// with its attribute key.
    /// </summary>
    protected override void OnInitialize()
    {
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DICTIONARY_LAYOUTS][0], CadConsts.CadHeaderAttribute.DICTIONARY_LAYOUTS);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSETTINGS][0], CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSETTINGS);
        this.WriteHeaderReference(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSTYLES][0], CadConsts.CadHeaderAttribute.DICTIONARY_PLOTSTYLES);
    }

    /// <summary>
    /// Writes one value through WriteHandle, which takes no attribute key, unlike
    /// WriteHeaderReference.
    /// </summary>
    protected override void WriteControlObjects()
    {
        this.WriteHandle(this.EldeTix.Header.HeaderProperties[CadConsts.CadHeaderAttribute.VIEWPORT_ENTITY_HEADER_CONTROL_OBJECT][0]);
    }

    /// <summary>
    /// Maps a lineweight to a code from 0 to 31. The 24 listed non-negative values map, in
    /// ascending order, to 0 through 23, and -3, -2 and -1 map to 31, 30 and 29. Any unlisted
    /// input, such as 7 or 300, falls through the switch and returns 0, the same as an input of 0.
    /// </summary>
    private int ConvertCEWeightValues(int p)
    {
        var conversionVariable = 0;
        // Example: 53 selects 12, 211 selects 23, and -1 selects 29.
        switch (p)
        {
            case -3:
                conversionVariable = 31;
                break;
            case -2:
                conversionVariable = 30;
                break;
            case -1:
                conversionVariable = 29;
                break;
            case 0:
                conversionVariable = 0;
                break;
            case 5:
                conversionVariable = 1;
                break;
            case 9:
                conversionVariable = 2;
                break;
            case 13:
                conversionVariable = 3;
                break;
            case 15:
                conversionVariable = 4;
                break;
            case 18:
                conversionVariable = 5;
                break;
            case 20:
                conversionVariable = 6;
                break;
            case 25:
                conversionVariable = 7;
                break;
            case 30:
                conversionVariable = 8;
                break;
            case 35:
                conversionVariable = 9;
                break;
            case 40:
                conversionVariable = 10;
                break;
            case 50:
                conversionVariable = 11;
                break;
            case 53:
                conversionVariable = 12;
                break;
            case 60:
                conversionVariable = 13;
                break;
            case 70:
                conversionVariable = 14;
                break;
            case 80:
                conversionVariable = 15;
                break;
            case 90:
                conversionVariable = 16;
                break;
            case 100:
                conversionVariable = 17;
                break;
            case 106:
                conversionVariable = 18;
                break;
            case 120:
                conversionVariable = 19;
                break;
            case 140:
                conversionVariable = 20;
                break;
            case 158:
                conversionVariable = 21;
                break;
            case 200:
                conversionVariable = 22;
                break;
            case 211:
                conversionVariable = 23;
                break;
        }
        return conversionVariable;
    }
}
