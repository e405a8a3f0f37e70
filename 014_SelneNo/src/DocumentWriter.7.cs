/*
 * Serializes symbol-table records and table headers as a sequence of group-code/value fields
 * written into a StreamContainer, with one private writer per record kind. Each record writer
 * first writes a field built from two decoded strings, then calls WriteRecordHeader, then writes
 * its own fields in a fixed order, and most finish with WriteXdata. Fields go out in three ways:
 * WriteField with a literal code, WriteOptional with a property object, or
 * WriteProperty/WriteCodeValue, which take the object's EntriesByHandle map and a decoded key.
 * WriteRecordHeader reads the header version from the shared cedl field, so that field must be set
 * before any writer here runs. WriteCodeTable is the only internal member and is also used by both
 * header writers to emit application code groups.
 */
using System;
using System.Collections;
using System.Linq;
using SelneNo;

internal sealed partial class DocumentWriter : IRunnable
{
    /// <summary>
    /// Group code for the flags value that WriteRecordHeader writes. The same number appears as the
    /// hex literal 0x46 in WriteTableHeader.
    /// </summary>
    private const int Flags = 70;
    /// <summary>
    /// Group code for the name value that WriteRecordHeader writes just before the flags.
    /// </summary>
    private const int Name = 2;

    #region Objects Writers

    /// <summary>
    /// Writes one record from a DictionaryEntry whose Value is a BoundPropertyHost. It is the only
    /// writer that passes true for hasArchitecture, so when the version gate in WriteRecordHeader
    /// passes, the handle field becomes code 105 carrying GetTextSlot01's value instead of code 5
    /// carrying ObjectHandle. After three optional text slots, it emits a long ascending run of
    /// group codes through WriteCodeValue. Code 340 is the exception and is written straight from a
    /// text slot.
    /// </summary>
    private void WriteBlockRecord(DictionaryEntry entry, StreamContainer container)
    {
        // The cast uses as, so a Value of any other type gives null. The first member call then
        // throws, after the field written just below has already gone out.
        BoundPropertyHost internalMlineStyle = entry.Value as BoundPropertyHost;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961506), AutoCadVersion.NONE, 3, 1);
        // The name comes from GetTextSlot78 and the flags from GetInt16Slot77. The description
        // marker is the same decoded string that WriteCodeValue uses as its outer lookup key,
        // which ties this header to the entries written afterwards.
        this.WriteRecordHeader(internalMlineStyle, container, internalMlineStyle.GetTextSlot78(), StringDecoder.DecodeString(312965314), internalMlineStyle.GetInt16Slot77(), true);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad003);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad004);

        // Three text slots are passed through WriteOptional between codes 4 and 40, keeping the
        // stream order the reader of these records expects.
        this.WriteOptional(container, internalMlineStyle.GetTextSlot04());

        this.WriteOptional(container, internalMlineStyle.GetTextSlot05());

        this.WriteOptional(container, internalMlineStyle.GetTextSlot06());

        // The fields are written one after another into the stream, so this sequence is the output
        // order. Moving or removing a line changes where, or whether, that code appears in the
        // record.
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad040);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad041);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad042);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad043);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad044);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad045);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad046);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad047);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad048);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad049);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad050);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad071);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad072);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad073);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad074);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad075);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad076);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad077);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad078);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad079);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad090);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad140);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad141);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad142);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad143);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad144);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad145);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad146);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad147);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad148);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad170);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad171);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad172);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad173);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad174);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad175);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad176);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad177);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad178);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad179);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad270);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad271);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad272);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad273);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad274);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad275);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad276);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad277);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad278);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad279);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad280);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad281);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad282);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad283);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad284);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad285);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad286);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad287);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad288);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad289);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad290);

        // Code 340 does not come from the entry map: its literal code string and a text-slot value
        // are written directly, placed between 290 and 341 so the ascending order is kept.
        this.WriteField(container, 340.ToString(), internalMlineStyle.GetTextSlot71(), AutoCadVersion.NONE, 3, 1);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad341);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad342);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad343);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad344);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad345);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad346);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad347);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad371);
        this.WriteCodeValue(internalMlineStyle, container, CadGroupCode.Cad372);

        //// Extended data 
        this.WriteXdata(container, internalMlineStyle.XdataContainer);
    }

    /// <summary>
    /// Looks up one entry in two steps: the outer key is a fixed decoded string, and the inner key
    /// is the requested group code. The found descriptor is passed to WriteOptional. Every call in
    /// this document comes from WriteBlockRecord, whose header uses the same decoded string, so
    /// each code it requests must be present in that bucket for the indexers to succeed.
    /// </summary>
    private void WriteCodeValue(BoundPropertyHost internalMlineStyle, StreamContainer container, CadGroupCode propertyName)
    {
        ValueDescriptorBase property = internalMlineStyle.EntriesByHandle[StringDecoder.DecodeString(312965314)][propertyName];
        this.WriteOptional(container, property);
    }

    /// <summary>
    /// The shortest writer: after the leading field it writes only the header and extended data.
    /// GetText supplies the name and GetNumber the flags, and hasArchitecture is false, so the
    /// handle goes out as ObjectHandle under code 5.
    /// </summary>
    private void WriteApplicationRecord(DictionaryEntry entry, StreamContainer container)
    {
        // A Value of another type gives null here, and the header call then throws on GetText.
        ConfigurationOptions internalPlotSetting = entry.Value as ConfigurationOptions;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312960550), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(internalPlotSetting, container, internalPlotSetting.GetText(), StringDecoder.DecodeString(312965403), internalPlotSetting.GetNumber(), false);

        //// Extended data 
        this.WriteXdata(container, internalPlotSetting.XdataContainer);
    }

    /// <summary>
    /// Writes the header from Name.Value and StandardFlagValues.Value, then sixteen WriteProperty
    /// calls. Each call passes the entry map, a group code, the formatted value and the same
    /// decoded key used as the header's description marker. Unlike the other record writers here,
    /// no extended data follows.
    /// </summary>
    private void WriteUcsRecord(DwgObjectBase e, StreamContainer container)
    {
        CadObject internalDimStl = e as CadObject;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961346), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(internalDimStl, container, internalDimStl.Name.Value, StringDecoder.DecodeString(312965196), internalDimStl.StandardFlagValues.Value, false);

        // Points are split into components whose codes differ by 10: Origin X, Y and Z go to 10,
        // 20 and 30. DirectionX uses 11, 21 and 31, DirectionY uses 12, 22 and 32, and the
        // orthographic origin below uses 13, 23 and 33.
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad010, this.FormatValue(internalDimStl.Origin.X), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad020, this.FormatValue(internalDimStl.Origin.Y), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad030, this.FormatValue(internalDimStl.Origin.Z), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad011, this.FormatValue(internalDimStl.DirectionX.X), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad021, this.FormatValue(internalDimStl.DirectionX.Y), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad031, this.FormatValue(internalDimStl.DirectionX.Z), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad012, this.FormatValue(internalDimStl.DirectionY.X), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad022, this.FormatValue(internalDimStl.DirectionY.Y), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad032, this.FormatValue(internalDimStl.DirectionY.Z), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad079, this.FormatValue(internalDimStl.SecondaryFlags), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad146, this.FormatValue(internalDimStl.Elevation), StringDecoder.DecodeString(312965196));
        // The cast to ValueDescriptorBase makes the compiler pick the FormatValue overload for
        // descriptors rather than one for the handle's own type.
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad346, this.FormatValue((ValueDescriptorBase)internalDimStl.BaseUCSHandle), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad071, this.FormatValue(internalDimStl.OrthographicType), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad013, this.FormatValue(internalDimStl.OrthographicTypeOrigin.X), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad023, this.FormatValue(internalDimStl.OrthographicTypeOrigin.Y), StringDecoder.DecodeString(312965196));
        this.WriteProperty(internalDimStl.EntriesByHandle, container, CadGroupCode.Cad033, this.FormatValue(internalDimStl.OrthographicTypeOrigin.Z), StringDecoder.DecodeString(312965196));
    }

    /// <summary>
    /// Writes a record from a ViewportSettings object, passing every value through WriteProperty
    /// with the decoded key that also serves as this header's description marker. Most values are
    /// formatted first. The handle-valued properties (codes 361, 345, 346, 332, 334 and 348) are
    /// passed as they are, without FormatValue.
    /// </summary>
    private void WriteViewRecord(DwgObjectBase e, StreamContainer container)
    {
        ViewportSettings internalViewPort = e as ViewportSettings;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961359), AutoCadVersion.NONE, 3, 1);
        // The header receives e itself rather than the cast variable. Both refer to the same
        // object, so the handle and code groups come from the record being written.
        this.WriteRecordHeader(e, container, internalViewPort.Name, StringDecoder.DecodeString(312965205), internalViewPort.Flag, false);

        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad040, this.FormatValue(internalViewPort.ViewHeight), StringDecoder.DecodeString(312965205));
        // The center point has only X and Y (codes 10 and 20). No Z component is written for it,
        // unlike the direction and target points that follow.
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad010, this.FormatValue(internalViewPort.CenterPoint.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad020, this.FormatValue(internalViewPort.CenterPoint.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad041, this.FormatValue(internalViewPort.ViewWidth), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad011, this.FormatValue(internalViewPort.ViewDirection.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad021, this.FormatValue(internalViewPort.ViewDirection.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad031, this.FormatValue(internalViewPort.ViewDirection.Z), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad012, this.FormatValue(internalViewPort.TargetPoint.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad022, this.FormatValue(internalViewPort.TargetPoint.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad032, this.FormatValue(internalViewPort.TargetPoint.Z), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad042, this.FormatValue(internalViewPort.LensLength), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad043, this.FormatValue(internalViewPort.FrontClipping), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad044, this.FormatValue(internalViewPort.BackClipping), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad050, this.FormatValue(internalViewPort.TwistAngle), StringDecoder.DecodeString(312965205));
        // The sun handle goes in unformatted, in the same way as the later handle fields.
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad361, internalViewPort.SunHardOwnership, StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad071, this.FormatValue(internalViewPort.ViewMode), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad281, this.FormatValue(internalViewPort.RenderMode), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad072, this.FormatValue(internalViewPort.AssociatedUcs), StringDecoder.DecodeString(312965205));
        // UCS vectors use the 110-range codes: X in 11x, Y in 12x and Z in 13x. For example, the Y
        // axis goes to 112, 122 and 132.
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad110, this.FormatValue(internalViewPort.UcsOrigin.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad120, this.FormatValue(internalViewPort.UcsOrigin.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad130, this.FormatValue(internalViewPort.UcsOrigin.Z), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad111, this.FormatValue(internalViewPort.UcsXaxis.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad121, this.FormatValue(internalViewPort.UcsXaxis.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad131, this.FormatValue(internalViewPort.UcsXaxis.Z), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad112, this.FormatValue(internalViewPort.UcsYaxis.X), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad122, this.FormatValue(internalViewPort.UcsYaxis.Y), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad132, this.FormatValue(internalViewPort.UcsYaxis.Z), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad079, this.FormatValue(internalViewPort.UcsType), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad146, this.FormatValue(internalViewPort.Elevation), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad345, internalViewPort.UcsHandle, StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad346, internalViewPort.UcsBaseHandle, StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad073, this.FormatValue(internalViewPort.CameraPlottable), StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad332, internalViewPort.BackgroundHandle, StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad334, internalViewPort.LiveSectionHandle, StringDecoder.DecodeString(312965205));
        this.WriteProperty(internalViewPort.EntriesByHandle, container, CadGroupCode.Cad348, internalViewPort.VisualStyleHandle, StringDecoder.DecodeString(312965205));

        //// Extended data 
        this.WriteXdata(container, internalViewPort.XdataContainer);
    }

    /// <summary>
    /// Writes a record from a DxfCode object. Its fixed fields are written with literal codes
    /// through WriteField, in the order 40, 41, 50, 71, 42, 3. Only the big font name goes through
    /// WriteOptional, after the primary font name, before the extended data.
    /// </summary>
    private void WriteTextStyleRecord(IDwgObject obj, StreamContainer container)
    {
        DxfCode internalTextStyle = obj as DxfCode;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961447), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(internalTextStyle, container, internalTextStyle.StyleName, StringDecoder.DecodeString(312965293), internalTextStyle.StyleFlag, false);
        this.WriteField(container, 40.ToString(), this.FormatValue(internalTextStyle.FixedHeight), AutoCadVersion.NONE, 3, 1);  // code 40
        this.WriteField(container, 41.ToString(), this.FormatValue(internalTextStyle.WidthFactor), AutoCadVersion.NONE, 3, 1);  // code 41
        this.WriteField(container, 50.ToString(), this.FormatValue(internalTextStyle.ObliqueAngle), AutoCadVersion.NONE, 3, 1);  // code 50
        this.WriteField(container, 71.ToString(), this.FormatValue(internalTextStyle.TextGenerationFlag), AutoCadVersion.NONE, 3, 1);  // code 71
        this.WriteField(container, 42.ToString(), this.FormatValue(internalTextStyle.LastHeight), AutoCadVersion.NONE, 3, 1);  // code 42
        this.WriteField(container, 3.ToString(), internalTextStyle.PrimaryFontName, AutoCadVersion.NONE, 3, 1);  // code 3
        this.WriteOptional(container, internalTextStyle.BigFontName);

        //// Extended data 
        this.WriteXdata(container, internalTextStyle.XdataContainer);
    }

    /// <summary>
    /// Writes the fields that open a table. When internalObj.IsInit is false, only code 70 with
    /// count is written. Otherwise it writes the handle under code 5, the code groups stored under
    /// the empty name, the soft owner, a marker field, code 70, and, if SubClassParameter is set, a
    /// second marker plus every symbol-table parameter. For example, with count 3 and
    /// MaxTableEntriesCount set to 5, the value written under 70 is 5.
    /// </summary>
    private void WriteTableHeader(TableState internalObj, StreamContainer container, int count)
    {
        int codeIndex = default(int);
        if (internalObj.IsInit)
        {
            this.WriteField(container, (codeIndex = 5).ToString(), internalObj.ObjectHandle, AutoCadVersion.NONE, 3, 1);
            // The empty name selects the application groups stored under the empty key, matching
            // what WriteRecordHeader does for individual records.
            this.WriteCodeTable(internalObj.ApplicationCodesContainer, string.Empty, container);
            this.WriteOptional(container, internalObj.GetSoftOwnerRecord());
            this.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961437), AutoCadVersion.NONE, 3, 1);

            // A stored maximum entry count takes precedence. Only when it is unset does the count
            // passed in by the caller go under code 70.
            if (internalObj.MaxTableEntriesCount.IsSet)
            {
                this.WriteField(container, (codeIndex = 0x46).ToString(), this.FormatValue(internalObj.MaxTableEntriesCount), AutoCadVersion.NONE, 3, 1);    // code 70
            }
            else
            {
                this.WriteField(container, (codeIndex = 0x46).ToString(), this.FormatValue(count), AutoCadVersion.NONE, 3, 1);    // code 70
            }

            // The parameter list is written only together with its marker. If SubClassParameter is
            // unset, the parameters are skipped even when present.
            if (internalObj.SubClassParameter.IsSet)
            {
                this.WriteField(container, StringDecoder.DecodeString(312479576), internalObj.SubClassParameter.Value, AutoCadVersion.NONE, 3, 1);
                foreach (CadAttribute p in internalObj.SymbolTableParameters)
                {
                    // Each parameter's Attribute enum value, cast to int, becomes the group code,
                    // and its Value is written unchanged.
                    this.WriteField(container, (codeIndex = (int)p.Attribute).ToString(), p.Value, AutoCadVersion.NONE, 3, 1);
                }
            }
        }
        else
        {
            this.WriteField(container, (codeIndex = 0x46).ToString(), this.FormatValue(count), AutoCadVersion.NONE, 3, 1);    // code 70
        }
    }

    /// <summary>
    /// Emits every code list stored under applicationName, each framed by two code 102 fields. The
    /// opening field is a decoded prefix joined to the list's name, followed by each attribute's
    /// own code and value. For example, a list holding two attributes produces four fields: open,
    /// two values, close. An empty registry or a name that is not present writes nothing.
    /// </summary>
    internal void WriteCodeTable(CodeRegistry applicationContainer, string applicationName, StreamContainer cont)
    {
        int code = default(int);
        // The Count check short-circuits before ContainsKey. Both callers in this document pass
        // string.Empty.
        if (applicationContainer.Codes.Count > 0 && applicationContainer.Codes.ContainsKey(applicationName))
        {
            foreach (NamedCodeList app in applicationContainer.Codes[applicationName])
            {
                this.WriteField(cont, (code = 102).ToString(), StringDecoder.DecodeString(312507106) + app.Name, AutoCadVersion.NONE, 3, 1);

                // Attributes keep their stored order and their own codes, so this loop does not
                // check or reorder them.
                foreach (CadAttribute vp in app.CodesList)
                {
                    this.WriteField(cont, (code = vp.Code).ToString(), vp.Value, AutoCadVersion.NONE, 3, 1);
                }

                // The closing field is the decoded closing string alone when the name equals one
                // of four decoded strings. For any other name, it is the list name followed by
                // that closing string.
                this.WriteField(cont, (code = 102).ToString(), app.Name == StringDecoder.DecodeString(312963755) || app.Name == StringDecoder.DecodeString(312935634) || app.Name == StringDecoder.DecodeString(312935677) || app.Name == StringDecoder.DecodeString(312935567) ? StringDecoder.DecodeString(312678069) : app.Name + StringDecoder.DecodeString(312678069), AutoCadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// Writes a record from a LayerEntity. The color goes under 62 and the line type name under 6
    /// through WriteField, with the LineStyle property placed between them. The plot flag, line
    /// weight, plot-style and material handles, and transparency follow through WriteOptional, then
    /// the extended data.
    /// </summary>
    private void WriteLayerRecord(IDwgObject obj, StreamContainer container)
    {
        LayerEntity internalLayer = obj as LayerEntity;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961525), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(internalLayer, container, internalLayer.Name, StringDecoder.DecodeString(312965348), internalLayer.Flags, false);
        this.WriteField(container, 62.ToString(), this.FormatValue(internalLayer.ColorId), AutoCadVersion.NONE, 3, 1);    // code 62
        // This optional property sits between codes 62 and 6, so reordering these lines changes
        // the field sequence in the record.
        this.WriteOptional(container, internalLayer.LineStyle);
        this.WriteField(container, 6.ToString(), internalLayer.LineTypeName, AutoCadVersion.NONE, 3, 1);    // code 6
        this.WriteOptional(container, internalLayer.PlotFlag);
        this.WriteOptional(container, internalLayer.LineWeight);
        this.WriteOptional(container, internalLayer.PlotStyleHandle);
        this.WriteOptional(container, internalLayer.MaterialHanlde);
        this.WriteOptional(container, internalLayer.Transparency);

        //// Extended data 
        this.WriteXdata(container, internalLayer.XdataContainer);
    }

    /// <summary>
    /// Writes a record from a ChannelState. It writes fixed fields under 3, 72, 73 and 40, then one
    /// group per element of GetItems. Every element gets code 49, and code 74 when a widget exists
    /// at the same position. That widget value becomes flag, which controls which other lists
    /// contribute. Each side list has its own read cursor, so its elements are used in order, one
    /// per qualifying element, independently of the loop index.
    /// </summary>
    private void WriteLinetypeRecord(DictionaryEntry entry, StreamContainer container)
    {
        int codeIndex = default(int);

        ChannelState internalMultiLeader = entry.Value as ChannelState;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961417), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(internalMultiLeader, container, internalMultiLeader.GetCaption(), StringDecoder.DecodeString(312965259), internalMultiLeader.GetRank(), false);
        this.WriteField(container, (codeIndex = 3).ToString(), internalMultiLeader.GetSummary(), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x48).ToString(), this.FormatValue(internalMultiLeader.GetLevel()), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x49).ToString(), this.FormatValue(internalMultiLeader.GetMode()), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x28).ToString(), this.FormatValue(internalMultiLeader.GetRatio()), AutoCadVersion.NONE, 3, 1);
        // Read cursors into GetSources, GetRoutes and GetFilters. Each advances only when an
        // element of its list is written.
        int codeIndex0x31, codeIndex0x4c, codeIndex0x2D;
        short flag;
        // Read cursors into GetGadgets, GetLabels, GetSinks and GetTags. Like the others, each
        // advances only when an element of its list is written.
        int pointIndex = 0, text = 0, block = 0, style = 0;

        codeIndex0x31 = codeIndex0x4c = codeIndex0x2D = 0;
        int index = 0;

        // Worked case: items [a,b], widgets [0,2], gadgets [g], no labels, sources [s0,s1], sinks
        // [d], tags [t], all other lists empty. Pass 0 writes 49 a, 74 0 and 46 s0. Pass 1 writes
        // 49 b, 74 2, 75 g, 340 with formatted 0, 46 s1, 50 d and 9 t.
        while (index < internalMultiLeader.GetItems().Count)
        {
            DoubleProperty col = internalMultiLeader.GetItems()[index];
            this.WriteField(container, (codeIndex = 0x31).ToString(), this.FormatValue(col), AutoCadVersion.NONE, 3, 1);

            // The reset makes an element with no widget at its index count as flag 0, which skips
            // every flag-gated field below.
            flag = 0;
            if (index < internalMultiLeader.GetWidgets().Count)
            {
                ShortProperty codeValue = internalMultiLeader.GetWidgets()[index];
                flag = codeValue.Value;
                this.WriteField(container, (codeIndex = 0x4a).ToString(), this.FormatValue(codeValue), AutoCadVersion.NONE, 3, 1);
            }

            // A gadget is taken only for elements with a positive flag, so gadget k belongs to the
            // k-th flagged element, not to element k.
            if (flag > 0 && pointIndex < internalMultiLeader.GetGadgets().Count)
            {
                ShortProperty point = internalMultiLeader.GetGadgets()[pointIndex];
                this.WriteField(container, (codeIndex = 0x4b).ToString(), this.FormatValue(point), AutoCadVersion.NONE, 3, 1);
                pointIndex++;
            }

            // Every element with a positive flag gets a 340 field. Once the labels run out, a
            // formatted 0 is written in place of a label.
            if (flag > 0)
            {
                if (text < internalMultiLeader.GetLabels().Count)
                {
                    StringProperty tag = internalMultiLeader.GetLabels()[text];
                    this.WriteField(container, (codeIndex = 0x0154).ToString(), this.FormatValue((ValueDescriptorBase)tag), AutoCadVersion.NONE, 3, 1);
                    text++;
                }
                else
                {
                    this.WriteField(container, (codeIndex = 0x0154).ToString(), this.FormatValue(0), AutoCadVersion.NONE, 3, 1);
                }
            }

            // The second test needs only unread sources, so while any remain, one is written under
            // 46 on each pass, whatever GetCodes holds.
            if (internalMultiLeader.GetCodes().Count > codeIndex0x31 && internalMultiLeader.GetCodes()[codeIndex0x31] == index ||
                internalMultiLeader.GetSources().Count > codeIndex0x31)
            {
                DoubleProperty width = internalMultiLeader.GetSources()[codeIndex0x31];
                this.WriteField(container, (codeIndex = 0x2E).ToString(), this.FormatValue(width), AutoCadVersion.NONE, 3, 1);
                codeIndex0x31++;
            }

            // Sinks are used only for elements whose flag is above 1, giving them code 50.
            if (flag > 1 && block < internalMultiLeader.GetSinks().Count)
            {
                DoubleProperty depth = internalMultiLeader.GetSinks()[block];
                this.WriteField(container, (codeIndex = 0x32).ToString(), this.FormatValue(depth), AutoCadVersion.NONE, 3, 1);
                block++;
            }

            // Routes are written under 44 whenever unread ones remain, or when the next mark
            // equals the current index. The cursor moves one step per write.
            if (internalMultiLeader.GetMarks().Count > codeIndex0x4c && internalMultiLeader.GetMarks()[codeIndex0x4c] == index ||
                internalMultiLeader.GetRoutes().Count > 0 && internalMultiLeader.GetRoutes().Count > codeIndex0x4c)
            {
                DoubleProperty angle = internalMultiLeader.GetRoutes()[codeIndex0x4c];
                this.WriteField(container, (codeIndex = 0x2C).ToString(), this.FormatValue(angle), AutoCadVersion.NONE, 3, 1);
                codeIndex0x4c++;
            }

            // The same pattern as for routes, applied to filters under code 45 with their own
            // cursor.
            if (internalMultiLeader.GetKeys().Count > codeIndex0x2D && internalMultiLeader.GetKeys()[codeIndex0x2D] == index ||
                internalMultiLeader.GetFilters().Count > 0 && internalMultiLeader.GetFilters().Count > codeIndex0x2D)
            {
                DoubleProperty angle = internalMultiLeader.GetFilters()[codeIndex0x2D];
                this.WriteField(container, (codeIndex = 0x2D).ToString(), this.FormatValue(angle), AutoCadVersion.NONE, 3, 1);
                codeIndex0x2D++;
            }

            // Tags are written under code 9 only when flag is exactly 2.
            if (flag == 2 && style < internalMultiLeader.GetTags().Count)
            {
                StringProperty txt = internalMultiLeader.GetTags()[style];
                this.WriteField(container, (codeIndex = 9).ToString(), this.FormatValue((ValueDescriptorBase)txt), AutoCadVersion.NONE, 3, 1);
                style++;
            }
            index++;
        }

        //// Extended data 
        this.WriteXdata(container, internalMultiLeader.XdataContainer);
    }

    /// <summary>
    /// Writes the part shared by every record. From version AC1012 on, it writes the handle, the
    /// code groups stored under the empty name, the soft owner, and two marker fields under the
    /// same decoded code, the fixed marker first and then subClassDescriptionMarker. On older
    /// versions, all of that is skipped. Despite its name, the subClassMarker argument is written
    /// as the code 2 value, where callers pass the record's name text.
    /// </summary>
    private void WriteRecordHeader(DwgObjectBase internalObj, StreamContainer container, string subClassMarker, string subClassDescriptionMarker, short flagCode, bool hasArchitecture)
    {
        int codeIndex = default(int);
        // The version comes from the shared cedl field. The comparison relies on the order of the
        // AutoCadVersion values.
        if (this.cedl.GetHeaderVariables().GetVersion() >= AutoCadVersion.AC1012)
        {
            // When hasArchitecture is false, the output is code "5" with ObjectHandle. When it is
            // true, it is code "105" with GetTextSlot01().Value. That path uses a direct cast, so
            // any non-BoundPropertyHost object throws InvalidCastException.
            this.WriteField(container, (codeIndex = hasArchitecture ? 0x0069 : 5).ToString(), hasArchitecture ? ((BoundPropertyHost)internalObj).GetTextSlot01().Value : internalObj.ObjectHandle, AutoCadVersion.NONE, 3, 1);
            this.WriteCodeTable(internalObj.ApplicationCodesContainer, string.Empty, container);
            this.WriteOptional(container, internalObj.GetSoftOwnerRecord());
            this.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312935630), AutoCadVersion.NONE, 3, 1);
            this.WriteField(container, StringDecoder.DecodeString(312479576), subClassDescriptionMarker, AutoCadVersion.NONE, 3, 1);
        }

        // The name and flags are written for every version, so an old-version record consists of
        // just these two fields after the caller's leading field.
        this.WriteField(container, (codeIndex = Name).ToString(), subClassMarker, AutoCadVersion.NONE, 3, 1);  // code 2
        this.WriteField(container, (codeIndex = Flags).ToString(), this.FormatValue(flagCode), AutoCadVersion.NONE, 3, 1); // code 70
    }

    /// <summary>
    /// Writes a record from a ViewRecord. It writes the header, then point components under literal
    /// hex codes, then a long run of optional properties, the two frozen-layer lists and a few
    /// WriteProperty entries, then extended data. The WriteProperty calls use the decoded key that
    /// is also this header's description marker.
    /// </summary>
    private void WriteViewportRecord(DwgObjectBase e, StreamContainer container)
    {
        int codeIndex = default(int);
        ViewRecord internalUcs = e as ViewRecord;

        this.WriteField(container, StringDecoder.DecodeString(312690894), StringDecoder.DecodeString(312961467), AutoCadVersion.NONE, 3, 1);
        this.WriteRecordHeader(e, container, internalUcs.Name.Value, StringDecoder.DecodeString(312965243), internalUcs.Flags.Value, false);
        // Each 2D point uses a code and that code plus 10: 0x0A and 0x14 are 10 and 20. The same
        // applies to 11/21, 12/22, 13/23, 14/24 and 15/25 below.
        this.WriteField(container, (codeIndex = 0x000A).ToString(), this.FormatValue(internalUcs.LowerLeft.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0014).ToString(), this.FormatValue(internalUcs.LowerLeft.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x000B).ToString(), this.FormatValue(internalUcs.UpperRight.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0015).ToString(), this.FormatValue(internalUcs.UpperRight.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x000C).ToString(), this.FormatValue(internalUcs.CenterPoint.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0016).ToString(), this.FormatValue(internalUcs.CenterPoint.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x000D).ToString(), this.FormatValue(internalUcs.SnapPoint.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0017).ToString(), this.FormatValue(internalUcs.SnapPoint.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x000E).ToString(), this.FormatValue(internalUcs.SnapSpacing.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0018).ToString(), this.FormatValue(internalUcs.SnapSpacing.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x000F).ToString(), this.FormatValue(internalUcs.GridSpacing.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0019).ToString(), this.FormatValue(internalUcs.GridSpacing.Y), AutoCadVersion.NONE, 3, 1);
        // 3D points add a third code 20 above the first: 0x10, 0x1A and 0x24 are 16, 26 and 36.
        // The target point uses 17, 27 and 37.
        this.WriteField(container, (codeIndex = 0x0010).ToString(), this.FormatValue(internalUcs.ViewDirection.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x001A).ToString(), this.FormatValue(internalUcs.ViewDirection.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0024).ToString(), this.FormatValue(internalUcs.ViewDirection.Z), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0011).ToString(), this.FormatValue(internalUcs.ViewTargetPoint.X), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x001B).ToString(), this.FormatValue(internalUcs.ViewTargetPoint.Y), AutoCadVersion.NONE, 3, 1);
        this.WriteField(container, (codeIndex = 0x0025).ToString(), this.FormatValue(internalUcs.ViewTargetPoint.Z), AutoCadVersion.NONE, 3, 1);
        // 0x28 is code 40, the view height. Unlike the surrounding optional properties, it is
        // always written.
        this.WriteField(container, (codeIndex = 0x0028).ToString(), this.FormatValue(internalUcs.ViewHeight), AutoCadVersion.NONE, 3, 1);
        this.WriteOptional(container, internalUcs.ViewAspectRatio);
        this.WriteOptional(container, internalUcs.LensLength);
        this.WriteOptional(container, internalUcs.FrontClipping);
        this.WriteOptional(container, internalUcs.BackClipping);
        // The lens property is the only value in this block that is looked up through the entry
        // map, under code 45.
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad045, this.FormatValue(internalUcs.LensProperty), StringDecoder.DecodeString(312965243));
        this.WriteOptional(container, internalUcs.SnapRotationAngle);
        this.WriteOptional(container, internalUcs.ViewTwistAngle);
        this.WriteOptional(container, internalUcs.ViewMode);
        this.WriteOptional(container, internalUcs.CircleSides);

        // One code 331 field per soft-frozen entry. An empty list writes nothing, so the count of
        // fields equals the list length.
        foreach (StringProperty fz in internalUcs.SoftFrozenLayerObject)
        {
            this.WriteField(container, (codeIndex = 331).ToString(), this.FormatValue((ValueDescriptorBase)fz), AutoCadVersion.NONE, 3, 1);
        }

        // The hard-frozen entries follow the same pattern under code 441, written after all the
        // soft-frozen ones.
        foreach (StringProperty fz in internalUcs.HardFrozenLayerObject)
        {
            this.WriteField(container, (codeIndex = 441).ToString(), this.FormatValue((ValueDescriptorBase)fz), AutoCadVersion.NONE, 3, 1);
        }

        // The cast selects the descriptor overload of FormatValue for the style sheet, written
        // under code 1.
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad001, this.FormatValue((ValueDescriptorBase)internalUcs.StyleSheet), StringDecoder.DecodeString(312965243));
        this.WriteOptional(container, internalUcs.FastZoom);
        this.WriteOptional(container, internalUcs.UcsIcon);
        this.WriteOptional(container, internalUcs.SnapOnOff);
        this.WriteOptional(container, internalUcs.GridOnOff);
        this.WriteOptional(container, internalUcs.SnapStyle);
        this.WriteOptional(container, internalUcs.SnapIsopair);
        this.WriteOptional(container, internalUcs.RenderMode);
        this.WriteOptional(container, internalUcs.VisualMode);
        // The UCS vectors are written one component at a time, using the getter properties each
        // vector exposes, origin first, then the X axis, then the Y axis.
        this.WriteOptional(container, internalUcs.UcsOrigin.GetX());
        this.WriteOptional(container, internalUcs.UcsOrigin.GetY());
        this.WriteOptional(container, internalUcs.UcsOrigin.GetZ());
        this.WriteOptional(container, internalUcs.UcsXaxis.GetX());
        this.WriteOptional(container, internalUcs.UcsXaxis.GetY());
        this.WriteOptional(container, internalUcs.UcsXaxis.GetZ());
        this.WriteOptional(container, internalUcs.UcsYaxis.GetX());
        this.WriteOptional(container, internalUcs.UcsYaxis.GetY());
        this.WriteOptional(container, internalUcs.UcsYaxis.GetZ());
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad345, this.FormatValue((ValueDescriptorBase)internalUcs.UcsHandle), StringDecoder.DecodeString(312965243));
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad346, this.FormatValue((ValueDescriptorBase)internalUcs.UcsBaseHandle), StringDecoder.DecodeString(312965243));
        this.WriteOptional(container, internalUcs.UcsType);
        this.WriteOptional(container, internalUcs.Elevation);
        // Shade-plot setting and the background and shade handles go through WriteProperty with
        // the record's decoded key, between the elevation and the visual style handle.
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad170, this.FormatValue(internalUcs.ShadePlotSetting), StringDecoder.DecodeString(312965243));
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad332, this.FormatValue((ValueDescriptorBase)internalUcs.BackgroundHandle), StringDecoder.DecodeString(312965243));
        this.WriteProperty(e.EntriesByHandle, container, CadGroupCode.Cad333, this.FormatValue((ValueDescriptorBase)internalUcs.ShadeHandle), StringDecoder.DecodeString(312965243));
        this.WriteOptional(container, internalUcs.VisualStyleHandle);
        this.WriteOptional(container, internalUcs.SectionFlag);
        this.WriteOptional(container, internalUcs.MajorGridLines);
        this.WriteOptional(container, internalUcs.DefaultLights);
        this.WriteOptional(container, internalUcs.DefaultLightType);
        this.WriteOptional(container, internalUcs.TableBrightness);
        this.WriteOptional(container, internalUcs.TableContrast);
        this.WriteOptional(container, internalUcs.AmbientColor1);
        this.WriteOptional(container, internalUcs.AmbientColor2);
        this.WriteOptional(container, internalUcs.ShadowHandle);
        this.WriteOptional(container, internalUcs.AmbientColor3);

        //// Extended data 
        this.WriteXdata(container, internalUcs.XdataContainer);
    }
    #endregion
}
