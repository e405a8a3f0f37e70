/*
 * Serializes double values through ConvertHint readers and WriteContext writers, picking among
 * several read and write forms from bit flags in ContentId.
 */
using ZenbeMex;

internal sealed class DoubleSerializer : nuw<double>
{
    /// <summary>
    /// Every instance passes true to the base bxtc setting.
    /// </summary>
    public DoubleSerializer()
    {
        base.bxtc(true);
    }

    public override double ReadDouble(ref ConvertHint hint, System.Type type, ConvertContext context)
    {
        return hint.ancg();
    }

    public override void WriteDouble(WriteContext writer, double value, ConvertContext context)
    {
        writer.dmuq(value);
    }

    internal override double ReadDoubleRaw(ref ConvertHint hint, System.Type type, ConvertContext context)
    {
        return hint.anch();
    }

    internal override void WriteDoubleRaw(WriteContext writer, double value, ConvertContext context, bool flag)
    {
        writer.dmuk(value);
    }

    internal override double ReadDoubleWithFlags(ref ConvertHint hint, ContentId contentId, ConvertContext context)
    {
        // Alternate reads apply only to string tokens. Bit 1 is tested before bit 4, so contentId
        // 5 reads with anch, and any other case falls back to ancg.
        if (hint.amzv() == cti.String)
        {
            if ((1 & (int)contentId) != 0)
            {
                return hint.anch();
            }
            if ((4 & (int)contentId) != 0)
            {
                return hint.anci();
            }
        }
        return hint.ancg();
    }

    internal override void WriteDoubleWithFlags(WriteContext writer, double value, ContentId contentId)
    {
        // Bit 2 is tested before bit 4, so contentId 6 writes with dmuu. With neither bit set,
        // dmuq is used, as in WriteDouble.
        if ((2 & (int)contentId) != 0)
        {
            writer.dmuu(value);
        }
        else if ((4 & (int)contentId) != 0)
        {
            writer.dmuv(value);
        }
        else
        {
            writer.dmuq(value);
        }
    }

    internal override sss GetSerialType(ContentId contentId)
    {
        return nuw<double>.czqe(gmc.Double, contentId, true);
    }
}
