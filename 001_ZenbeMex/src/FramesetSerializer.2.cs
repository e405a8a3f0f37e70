/*
 * Writes a document's frameset tree through the writer, and writes nothing when the document has
 * no frameset or the frameset has no children. Serialize starts SerializeFrameset at the root.
 * That method writes one nested block per frameset and recurses into ChildFramesets, so the block
 * nesting follows the tree. Only the root gets the common-settings block; every other node gets
 * one options value. Frame-only or set-only values are chosen by y().
 */
using ZenbeMex;
using ZenbeMex.Framesets;

internal static class FramesetSerializer
{
    internal static void Serialize(Document doc, kUR writer, bool isExportImages, string imgNames)
    {
        // A root frameset with an empty ChildFramesets list produces no output at all, not even
        // its own block.
        if (doc.Frameset == null || doc.Frameset.ChildFramesets.Count == 0)
        {
            return;
        }

        SerializeFrameset(writer, doc.Frameset, isExportImages, true, imgNames);
    }

    private static void SerializeFrameset(kUR writer, Frameset flat, bool isExportImages, bool isRoot, string imgNames)
    {
        // Each jpiFv call here is paired with the jpiFO call at the end, so the blocks written by
        // the recursion below land inside this one.
        writer.jpiFv(flat.y() ? YFP.O(-746522610) : YFP.O(-746523050));

        if (isRoot)
        {
            WriteFrameOrSetCommonSettings(writer, flat);
        }
        else
        {
            WriteFrameSetOptions(writer, flat);
        }


        if (flat.y())
        {
            writer.B(YFP.O(-746522113), JCb.Y(flat.k()));
        } else
        {
            writer.N(YFP.O(-746522133), flat.Q());
            writer.N(YFP.O(-746522152), flat.a());
            writer.B(YFP.O(-746450383), flat.j());

            if (flat.FrameDefaultUrl != null)
            {
                if (isExportImages)
                {
                    // Exporting images needs the writer to be a VCk at runtime as well; otherwise
                    // this cast throws InvalidCastException.
                    string imgName = ((VCk)writer).L().I().n(imgNames, flat.FrameDefaultUrl, true);
                    writer.jpiFv(YFP.O(-746522163));
                    writer.jpiFY(YFP.O(-746338264), imgName);
                    writer.jpiFO();
                }
                else
                {
                    writer.B(YFP.O(-746522163), flat.FrameDefaultUrl);
                }

            }

            // The default DU7 value is not written. Any other value writes one of two fixed
            // strings, the first for On and the second for everything else.
            if (flat.R() != default(DU7))
            {
                writer.B(YFP.O(-746522204), flat.R() == DU7.On ? YFP.O(-745723582) : YFP.O(-745972161));
            }
        }
        writer.U(YFP.O(-746522218), flat.p());
        writer.U(YFP.O(-746522226), flat.IsFrameLinkToFile);
        writer.B(YFP.O(-746522245), flat.F());

        foreach (Frameset f in flat.ChildFramesets)
        {
            SerializeFrameset(writer, f, isExportImages, false, imgNames);
        }
        writer.jpiFO();
    }

    private static void WriteFrameOrSetCommonSettings(kUR writer, Frameset flat)
    {
        writer.jpiFv(YFP.O(-746522263));
        writer.j(YFP.O(-746531940), flat.H(), 0);
        writer.u(YFP.O(-746453889), flat.D());
        string val = JCb.e(flat.E());
        if (MN.t(val))
        {
            writer.kURiFV(string.Format(YFP.O(-746444706), val), true);
        }
        writer.jpiFO();
    }

    private static void WriteFrameSetOptions(kUR writer, Frameset flat)
    {
        string val = string.Empty;
        if (flat.L() == EU7.IndependentVariable)
        {
            val = YFP.O(-745846749);
        }
        else if (flat.L() == EU7.ProportionalRank)
        {
            val = YFP.O(-745829628);
        }

        // When L() matches neither case, val stays empty and only f() contributes to the formatted
        // text.
        val = string.Format(YFP.O(-745843447), flat.f(), val);

        // The value is written only when the formatted text differs from this fixed string.
        if (val != YFP.O(-746522302))
        {
            writer.B(YFP.O(-746522994), val);
        }
    }
}
