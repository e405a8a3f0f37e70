/*
 * Serializes DXF symbol-table records (dimension styles, application IDs, UCS, views and text
 * styles), plus the group codes of the table itself and blocks of application codes. Each record
 * writer converts its input to one concrete table type and writes the start and record-type
 * labels. It then calls WriteTableObjectHeader, writes its own group codes in a fixed order, and
 * finishes with WriteXData. WriteSymbolTableGroupCodes writes the table-level handle, owner,
 * subclass and entry count, and calls WriteApplicationCodesContainer for the 102-bracketed groups.
 * Every write appends to the one StreamContainer passed in, so the order of calls is the order of
 * pairs in the output.
 */
using System;
using System.Collections;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.PageAndSection.Writer;

namespace ZenviNor.FileFormats.Cad
{
    public partial class DxfWriter : ICadWriter
    {
        /// <summary>
        /// Writes one dimension-style record from the value of a non-generic dictionary entry; the
        /// entry key is not read. The value is converted with "as", so a value of any other type
        /// gives null and the first member access throws NullReferenceException.
        /// </summary>
        private void WriteDimensionStyleTable(DictionaryEntry tableEntry, StreamContainer streamContainer)
        {
            var dimVarStyle = tableEntry.Value as CadDimensionStyleTable;
            // The start label must come before the header, because everything written afterwards
            // belongs to the record it opens.
            WriteKeyValueToStream(streamContainer, DxfDefinitions.StartLabel, DxfDefinitions.DimstyleLabel, CadAcadVersion.NONE, 3, 1);
            // Writes the shared record header with the style name and standard flag; the label
            // string differs from one record writer to the next and is passed through unchanged.
            WriteTableObjectHeader(dimVarStyle, streamContainer, dimVarStyle.StyleName, "    7", dimVarStyle.StandardFlag);
            // The five string codes (3 to 7) go through WriteToStreamIfSet, unlike the numeric
            // codes from 40 onwards, which are written with plain WriteToStream.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad003, dimVarStyle.Dimpost, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad004, dimVarStyle.Dimapost, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad005, dimVarStyle.Dimblk, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad006, dimVarStyle.Dimblk1, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad007, dimVarStyle.Dimblk2, CadAcadVersion.NONE, 3, 1);
            // From here the codes follow in ascending group-code order: 40 to 50, then 71 to 79,
            // 90, 140 to 148, 170 to 179, 270 to 290, then 340 to 347 and 371 to 372. A new code
            // should be inserted at its numeric place to keep that order.
            WriteToStream(streamContainer, CadEntityAttribute.Cad040, dimVarStyle.Dimscale, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad041, dimVarStyle.Dimasz, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad042, dimVarStyle.Dimexo, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad043, dimVarStyle.Dimdli, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad044, dimVarStyle.Dimexe, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad045, dimVarStyle.Dimrnd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad046, dimVarStyle.Dimdle, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad047, dimVarStyle.Dimtp, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad048, dimVarStyle.Dimtm, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad049, dimVarStyle.Dimfxl, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad050, dimVarStyle.Dimjogang, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad071, dimVarStyle.Dimtol, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad072, dimVarStyle.Dimlim, CadAcadVersion.NONE, 3, 1);
            // Codes 73 and 74 use the IfSet variant, while their neighbours 71, 72 and 75 to 79
            // are written unconditionally.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad073, dimVarStyle.Dimtih, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad074, dimVarStyle.Dimtoh, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad075, dimVarStyle.Dimse1, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad076, dimVarStyle.Dimse2, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad077, dimVarStyle.Dimtad, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad078, dimVarStyle.Dimzin, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad079, dimVarStyle.Dimazin, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad090, dimVarStyle.Dimarcsym, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad140, dimVarStyle.Dimtxt, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad141, dimVarStyle.Dimcen, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad142, dimVarStyle.Dimtsz, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad143, dimVarStyle.Dimaltf, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad144, dimVarStyle.Dimlfac, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad145, dimVarStyle.Dimtvp, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad146, dimVarStyle.Dimtfac, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad147, dimVarStyle.Dimgap, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad148, dimVarStyle.Dimaltrnd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad170, dimVarStyle.Dimalt, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad171, dimVarStyle.Dimaltd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad172, dimVarStyle.Dimtofl, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad173, dimVarStyle.Dimsah, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad174, dimVarStyle.Dimtix, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad175, dimVarStyle.Dimsoxd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad176, dimVarStyle.Dimclrd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad177, dimVarStyle.Dimclre, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad178, dimVarStyle.Dimclrt, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad179, dimVarStyle.Dimadec, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad270, dimVarStyle.Dimunit, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad271, dimVarStyle.Dimdec, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad272, dimVarStyle.Dimtdec, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad273, dimVarStyle.Dimaltu, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad274, dimVarStyle.Dimalttd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad275, dimVarStyle.Dimaunit, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad276, dimVarStyle.Dimfrac, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad277, dimVarStyle.Dimlunit, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad278, dimVarStyle.Dimdsep, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad279, dimVarStyle.Dimtmove, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad280, dimVarStyle.Dimjust, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad281, dimVarStyle.Dimsd1, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad282, dimVarStyle.Dimsd2, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad283, dimVarStyle.Dimtolj, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad284, dimVarStyle.Dimtzin, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad285, dimVarStyle.Dimaltz, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad286, dimVarStyle.Dimalttz, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad287, dimVarStyle.Dimfit, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad288, dimVarStyle.Dimupt, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad289, dimVarStyle.Dimatfit, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad290, dimVarStyle.Dimfxlon, CadAcadVersion.NONE, 3, 1);
            // Code 340 for the text style is written unconditionally, but the handle codes 341 to
            // 347 that follow all use WriteToStreamIfSet.
            WriteToStream(streamContainer, CadEntityAttribute.Cad340, dimVarStyle.Dimtxsty, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad341, dimVarStyle.Dimldrblk, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad342, dimVarStyle.DimblkHandle, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad343, dimVarStyle.Dimblk1Handle, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad344, dimVarStyle.Dimblk2Handle, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad345, dimVarStyle.Attribute345, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad346, dimVarStyle.Attribute346, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad347, dimVarStyle.Attribute347, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad371, dimVarStyle.Dimlwd, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad372, dimVarStyle.Dimlwe, CadAcadVersion.NONE, 3, 1);
            // Extended data is written last, after all of the record's own group codes.
            WriteXData(streamContainer, dimVarStyle.XdataContainer);
           
        }
        /// <summary>
        /// Writes one application-ID record, taking a DictionaryEntry like the dimension-style
        /// writer rather than the CadBaseOwned object the UCS, view and style writers take.
        /// </summary>
        private void WriteAppIdTable(DictionaryEntry tableEntry, StreamContainer streamContainer)
        {
            // The "as" conversion yields null for any other value type, which then fails on the
            // AppName access in the header call.
            CadAppIdTableObject vportTable = tableEntry.Value as CadAppIdTableObject;
            WriteKeyValueToStream(streamContainer, DxfDefinitions.StartLabel, DxfDefinitions.AppidLabel, CadAcadVersion.NONE, 3, 1);
            // The application flag fills the flag slot of the header; the record has no codes of
            // its own beyond the header, so only XData follows.
            WriteTableObjectHeader(vportTable, streamContainer, vportTable.AppName, "    7", vportTable.ApplicationFlag);

            WriteXData(streamContainer, vportTable.XdataContainer);
        }

        /// <summary>
        /// Writes one UCS record: the header, then origin and axis points, elevation, base handle
        /// and optional orthographic data, then XData.
        /// </summary>
        private void WriteUcsTable(CadBaseOwned tableEntry, StreamContainer streamContainer)
        {
            CadUcsTableObject table = tableEntry as CadUcsTableObject;
            WriteKeyValueToStream(streamContainer, DxfDefinitions.StartLabel, DxfDefinitions.UcsLabel, CadAcadVersion.NONE, 3, 1);
            // The header receives this record's own label string and the StandardFlagValues member
            // as its flag.
            WriteTableObjectHeader(table, streamContainer, table.Name, "    9", table.StandardFlagValues);

            // The three-code overload writes a 3D point as separate X, Y and Z pairs, here
            // 10/20/30. The X and Y direction vectors use the 11 and 12 series.
            WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, table.Origin, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, table.DirectionX, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, table.DirectionY, CadAcadVersion.NONE, 3, 1);
            // Attribute79 and BaseUCSHandle go through the IfSet variant, while Elevation between
            // them is always written.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad079, table.Attribute79, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad146, table.Elevation, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad346, table.BaseUCSHandle, CadAcadVersion.NONE, 3, 1);
            //71 Orthographic type of UCS (optional; default = 0):
            //      0
            //      = UCS is not orthographic
            //      1
            //      = Top
            //      2
            //      = Bottom
            //      3
            //      = Front
            //      4
            //      = Back
            //      5
            //      = Left
            //      6
            //      = Right
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad071, table.OrthographicType, CadAcadVersion.NONE, 3, 1);
            //13, 23, 33 Origin for the UCS in WCS (optional; default = 0,0,0)
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, table.OrthographicTypeOrigin, CadAcadVersion.NONE, 3, 1);
            // XData closes the record, as in the other record writers.
            WriteXData(streamContainer, table.XdataContainer);
        }


        /// <summary>
        /// Writes one view record. Geometry, clipping and mode codes are written first, then the
        /// optional associated-UCS data, the camera flag and the optional object handles.
        /// </summary>
        private void WriteViewTable(CadBaseOwned table, StreamContainer streamContainer)
        {
            CadViewTableObject view = table as CadViewTableObject;
            WriteKeyValueToStream(streamContainer, DxfDefinitions.StartLabel, DxfDefinitions.ViewLabel, CadAcadVersion.NONE, 3, 1);
            // The header takes the incoming CadBaseOwned reference, which is the same object as
            // view, with view's name and flag.
            WriteTableObjectHeader(table, streamContainer, view.Name, "    8", view.Flag);

            WriteToStream(streamContainer, CadEntityAttribute.Cad040, view.ViewHeight, CadAcadVersion.NONE, 3, 1);
            // Only codes 10 and 20 are given, so the center point is written as a 2D point. The
            // direction and target points below use three codes each.
            WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, view.CenterPoint, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad041, view.ViewWidth, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, view.ViewDirection, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, view.TargetPoint, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad042, view.LensLength, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad043, view.FrontClipping, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad044, view.BackClipping, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad050, view.TwistAngle, CadAcadVersion.NONE, 3, 1);
            // The sun handle (361) is written between the twist angle and the view mode. The
            // output order here follows the call order, not the numeric order of the codes.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad361, view.SunHardOwnership, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad071, view.ViewMode, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad281, view.RenderMode, CadAcadVersion.NONE, 3, 1);
            // Code 72 carries the AssociatedUcs value; the UCS-related codes right after it (110
            // to 346) are all written through the IfSet variant.
            WriteToStream(streamContainer, CadEntityAttribute.Cad072, view.AssociatedUcs, CadAcadVersion.NONE, 3, 1);

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130, view.UcsOrigin, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131, view.UcsXaxis, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132, view.UcsYaxis, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad079, view.UcsType, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad146, view.Elevation, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad345, view.UcsHandle, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad346, view.UcsBaseHandle, CadAcadVersion.NONE, 3, 1);
            // CameraPlottable (73) is written unconditionally, placed among the optional UCS and
            // handle codes.
            WriteToStream(streamContainer, CadEntityAttribute.Cad073, view.CameraPlottable, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad332, view.BackgroundHandle, CadAcadVersion.NONE, 3, 1);/*332 Background object handle (optional); hard pointer*/
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad334, view.LiveSectionHandle, CadAcadVersion.NONE, 3, 1); /*334 Live section object (optional); hard pointer*/
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad348, view.VisualStyleHandle, CadAcadVersion.NONE, 3, 1);/*348 Visual style object (optional); hard pointer*/
            // XData follows the last optional handle and ends the record.
            WriteXData(streamContainer, view.XdataContainer);
        }

        /// <summary>
        /// Writes one text-style record: the header with the style flag, then height, width,
        /// obliquing, generation flag, last height and the font names, then XData.
        /// </summary>
        private void WriteStyleTable(CadBaseOwned tableEntry, StreamContainer streamContainer)
        {
            CadStyleTableObject style = tableEntry as CadStyleTableObject;
            WriteKeyValueToStream(streamContainer, DxfDefinitions.StartLabel, DxfDefinitions.StyleLabel, CadAcadVersion.NONE, 3, 1);
            // The label string passed here has a different width from the other writers' labels.
            // It is passed to the header as it stands.
            WriteTableObjectHeader(style, streamContainer, style.StyleName, "     70", style.StyleFlag);

            WriteToStream(streamContainer, CadEntityAttribute.Cad040, style.FixedHeight, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad041, style.WidthFactor, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad050, style.ObliqueAngle, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad071, style.TextGenerationFlag, CadAcadVersion.NONE, 3, 1);
            WriteToStream(streamContainer, CadEntityAttribute.Cad042, style.LastHeight, CadAcadVersion.NONE, 3, 1);
            // The primary font name (3) is always written, while the big-font name (4) uses
            // WriteToStreamIfSet.
            WriteToStream(streamContainer, CadEntityAttribute.Cad003, style.PrimaryFontName, CadAcadVersion.NONE, 3, 1);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad004, style.BigFontName, CadAcadVersion.NONE, 3, 1);
            WriteXData(streamContainer, style.XdataContainer);
        }

        /// <summary>
        /// Writes the group codes that head a symbol table. The full sequence is handle,
        /// application codes, soft owner, table subclass marker, entry count (70) and an optional
        /// second subclass with its parameters. When symbolTableGroupCodes is not initialised, only
        /// the count is written.
        /// </summary>
        private void WriteSymbolTableGroupCodes(CadSymbolTableGroupCodes symbolTableGroupCodes, StreamContainer streamContainer, int tablesCount)
        {
            // The IsInit flag chooses between the full table header and the count-only form in the
            // else branch.
            if (symbolTableGroupCodes.IsInit)
            {
                // The handle is written under group code 5, with the key built from the integer
                // literal.
                WriteKeyValueToStream(streamContainer, 5.ToString(), symbolTableGroupCodes.ObjectHandle, CadAcadVersion.NONE, 3, 1);
                // Only application-code groups stored under the empty-string key are written here,
                // and they come before the soft owner (330).
                WriteApplicationCodesContainer(symbolTableGroupCodes.ApplicationCodesContainer, string.Empty, streamContainer);
                WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad330, symbolTableGroupCodes.SoftOwner, CadAcadVersion.NONE, 3, 1);
                WriteKeyValueToStream(streamContainer, DxfDefinitions.SubclassMarker, DxfDefinitions.TableMarker, CadAcadVersion.NONE, 3, 1);
                // A stored MaxTableEntriesCount takes precedence over the count passed in. For
                // example, with a stored value of 10 and tablesCount 4, code 70 is written as 10;
                // with no stored value it is written as 4.
                if (symbolTableGroupCodes.MaxTableEntriesCount != null)
                {
                    WriteToStream(streamContainer, CadEntityAttribute.Cad070, symbolTableGroupCodes.MaxTableEntriesCount.Value, CadAcadVersion.NONE, 3, 1);
                }
                else
                {
                    WriteToStream(streamContainer, CadEntityAttribute.Cad070, tablesCount, CadAcadVersion.NONE, 3, 1);
                }
                // The second subclass marker and its parameters are written only when
                // IsSubClassSet is true, and always after the entry count.
                if (symbolTableGroupCodes.IsSubClassSet)
                {
                    WriteKeyValueToStream(streamContainer, DxfDefinitions.SubclassMarker, symbolTableGroupCodes.SubClass, CadAcadVersion.NONE, 3, 1);
                    foreach (CadCodeValue cadCodeValue in symbolTableGroupCodes.SymbolTableParameters)
                    {
                        // Each parameter's key is the integer value of its Attribute enum turned
                        // into a string. For example, an attribute whose underlying value is 71 is
                        // written with key "71".
                        WriteKeyValueToStream(streamContainer, ((int)cadCodeValue.Attribute).ToString(), cadCodeValue.Value, CadAcadVersion.NONE, 3, 1);
                    }
                }
            }
            else
            {
                // In the uninitialised case the entry count is the only output, with no handle,
                // owner or subclass marker.
                WriteToStream(streamContainer, CadEntityAttribute.Cad070, tablesCount, CadAcadVersion.NONE, 3, 1);
            }
        }

        /// <summary>
        /// Writes Application codes XData
        /// </summary>
        /// <param name="codes"> records list</param>
        /// <param name="subClassName"> subclass name</param>
        /// <param name="streamContainer">result stream</param>
        internal void WriteApplicationCodesContainer(CadApplicationCodesContainer codes, string subClassName, StreamContainer streamContainer)
        {
            // Nothing is written when no group is stored under subClassName. Callers select which
            // groups belong at a given point by passing the matching subclass name.
            if (codes.Codes.Count > 0 && codes.Codes.ContainsKey(subClassName))
            {
                foreach (CadApplicationCodes applicationCode in codes.Codes[subClassName])
                {
                    // Each group opens with code 102, whose value is XdataContainerBeginning
                    // followed by the group name.
                    WriteKeyValueToStream(streamContainer, 102.ToString(), DxfDefinitions.XdataContainerBeginning + applicationCode.Name, CadAcadVersion.NONE, 3, 1);
                    foreach (CadCodeValue codeValue in applicationCode.CodesList)
                    {
                        // Inner codes are written in list order, with the key taken from each
                        // value's numeric Code.
                        WriteKeyValueToStream(streamContainer, codeValue.Code.ToString(), codeValue.Value, CadAcadVersion.NONE, 3, 1);
                    }
                    // The closing 102 value is XdataEndFixed alone when the group name equals one
                    // of four definitions (DoubleRoundBracket, D, XDataEnd or XdataEndFixed). Any
                    // other name is written followed by XdataEndFixed.
                    WriteKeyValueToStream(streamContainer, 102.ToString(), (applicationCode.Name == DxfDefinitions.DoubleRoundBracket || applicationCode.Name == DxfDefinitions.D || applicationCode.Name == DxfDefinitions.XDataEnd || applicationCode.Name == DxfDefinitions.XdataEndFixed) ? DxfDefinitions.XdataEndFixed : applicationCode.Name + DxfDefinitions.XdataEndFixed, CadAcadVersion.NONE, 3, 1);
                }
            }
        }
    }
}
