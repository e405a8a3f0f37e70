/// <summary>
/// Serializes section attributes into a SprmBlock. Build hands the attributes to the base Serialize
/// and wraps the result, and WriteProperties reads them back through Source. Each property is
/// written through a helper that takes a sprm code and an attribute key. Some values are
/// transformed on the way out: the line-number minimum and the column count are written minus one,
/// the page border options are packed into one integer, and column widths and spacings are written
/// per column with the column index in the header. The order of the calls sets the order of the
/// sprms in the output.
/// </summary>
internal sealed class SectionSprmWriter : SprmWriterBase
{
    internal SectionSprmWriter(SprmWriterContext context) : base(context)
    {
    }

    internal SprmBlock Build(SectionAttributes attributes)
    {
        return new SprmBlock(Serialize(attributes));
    }

    protected override void WriteProperties()
    {
        SectionAttributes sectionAttributes = (SectionAttributes)Source;
        // Runs before any write so that key 2200, filled here from its default, is emitted later
        // with SPgnStart97. This changes the passed-in attributes.
        if (sectionAttributes.RequiresExplicitPageStart() && !sectionAttributes.HasOwnAttribute(2200))
        {
            sectionAttributes.SetPageStartingNumber((int)SectionAttributes.GetDefault(2200));
        }
        WriteByteProperty(SprmCode.SBkc, 2030);
        WriteByteProperty(SprmCode.SNfcPgn, 2010);
        WriteByteProperty(SprmCode.ScnsPgn, 2020);
        WriteToggleProperty(SprmCode.SFTitlePage, 2040);
        WriteToggleProperty(SprmCode.SFPgnRestart, 2050);
        WriteToggleProperty(SprmCode.SLBetween, 2060);
        WriteShortProperty(SprmCode.SDmBinFirst, 2070);
        WriteShortProperty(SprmCode.SDmBinOther, 2080);
        WriteShortProperty(SprmCode.SDmPaperReq, 2090);
        WriteFlagProperty(SprmCode.SFEndnote, 2100);
        WriteByteProperty(SprmCode.SLnc, 2110);
        WriteShortProperty(SprmCode.SNLnnMod, 2120);
        // Keys 2130 to 2160 are written twice: here with the 80-form codes, and again below with
        // the full border codes.
        WriteBorder80Property(SprmCode.SBrcTop80, 2130);
        WriteBorder80Property(SprmCode.SBrcLeft80, 2140);
        WriteBorder80Property(SprmCode.SBrcBottom80, 2150);
        WriteBorder80Property(SprmCode.SBrcRight80, 2160);
        WriteShortProperty(SprmCode.SDyaLinePitch, 2170);
        if (Source.ContainsAttribute(2180))
        {
            // Writes the stored value minus one, and only when the key is present; for example, 1
            // becomes 0.
            Writer.WriteSprm(SprmCode.SLnnMin, (int)((AttributeSet)Source).GetWithDefault(2180) - 1);
        }
        WriteByteProperty(SprmCode.SHeadingPgn, 2190);
        WriteShortProperty(SprmCode.SPgnStart97, 2200);
        WriteByteProperty(SprmCode.SBOrientation, 2210);
        WritePageBorderOptions();
        WriteBorderProperty(SprmCode.SBrcTop, 2130);
        WriteBorderProperty(SprmCode.SBrcLeft, 2140);
        WriteBorderProperty(SprmCode.SBrcBottom, 2150);
        WriteBorderProperty(SprmCode.SBrcRight, 2160);
        WriteIntProperty(SprmCode.SRsid, 2250);
        WriteShortProperty(SprmCode.SXaPage, 2260);
        WriteShortProperty(SprmCode.SYaPage, 2270);
        WriteShortProperty(SprmCode.SDxaLeft, 2280);
        WriteShortProperty(SprmCode.SDxaRight, 2290);
        WriteShortProperty(SprmCode.SDyaTop, 2300);
        WriteShortProperty(SprmCode.SDyaBottom, 2310);
        WriteShortProperty(SprmCode.SDzaGutter, 2312);
        WriteUShortProperty(SprmCode.SDyaHdrTop, 2320);
        WriteUShortProperty(SprmCode.SDyaHdrBottom, 2330);
        WriteByteProperty(SprmCode.SVjc, 2340);
        WriteColumns();
        WriteToggleProperty(SprmCode.SFProtected, 2390);
        WriteUShortProperty(SprmCode.SDxaLnn, 2400);
        WriteToggleProperty(SprmCode.SFRTLGutter, 2410);
        WriteIntProperty(SprmCode.SDxtCharSpace, 2420);
        WriteShortProperty(SprmCode.SClm, 2430);
        WriteShortProperty(SprmCode.STextFlow, 2440);
        WriteToggleProperty(SprmCode.SFBiDi, 2450);
        WriteByteProperty(SprmCode.SFpc, 2500);
        WriteByteProperty(SprmCode.SRncFtn, 2510);
        WriteByteProperty(SprmCode.SRncEdn, 2610);
        WriteShortProperty(SprmCode.SNFtn, 2520);
        WriteShortProperty(SprmCode.SNfcFtnRef, 2530);
        WriteShortProperty(SprmCode.SNEdn, 2620);
        WriteShortProperty(SprmCode.SNfcEdnRef, 2630);
        // The property revision comes last, after every other section property.
        WritePropertyRevision(SprmCode.SPropRMark, SprmCode.SWall);
    }

    private void WriteColumns()
    {
        // Only directly set attributes count here, and a count of 0 writes nothing. For example, 3
        // columns are written as 2.
        object columnCount = Source.GetDirectAttribute(2350);
        if (columnCount != null && (int)columnCount != 0)
        {
            Writer.WriteSprm(SprmCode.SColumns, (int)columnCount - 1);
        }
        WriteToggleProperty(SprmCode.SFEvenlySpaced, 2360);
        WriteShortProperty(SprmCode.SDxaColumns, 2370);
        TextColumnCollection columns = (TextColumnCollection)Source.GetDirectAttribute(2380);
        if (columns != null)
        {
            // Every column gets its width, but only the columns before the last get a spacing. So
            // 3 columns write widths 0, 1 and 2 and spacings 0 and 1, and both values are narrowed
            // to short.
            for (int i = 0; i < columns.Count(); i++)
            {
                Writer.WriteSprmHeader(SprmCode.SDxaColWidth, i);
                Writer.Write((short)columns[i].GetWidth());
                if (i < columns.Count() - 1)
                {
                    Writer.WriteSprmHeader(SprmCode.SDxaColSpacing, i);
                    Writer.Write((short)columns[i].GetSpaceAfter());
                }
            }
        }
    }

    private void WritePageBorderOptions()
    {
        // Written when any of the three keys is present, with missing ones taken from their
        // defaults. Applies-to sits in the low bits, behind-text is inverted into bit 3, and
        // offset-from starts at bit 5. For example, 1, false and 1 give 1 | 8 | 32 = 41.
        if (Source.ContainsAttribute(2220) || Source.ContainsAttribute(2230) || Source.ContainsAttribute(2240))
        {
            int appliesTo = (int)((AttributeSet)Source).GetWithDefault(2220);
            int behindText = (bool)((AttributeSet)Source).GetWithDefault(2230) ? 0 : 1;
            int offsetFrom = (int)((AttributeSet)Source).GetWithDefault(2240);
            int options = appliesTo | behindText << 3 | offsetFrom << 5;
            Writer.WriteSprm(SprmCode.SPgbProp, options);
        }
    }
}
