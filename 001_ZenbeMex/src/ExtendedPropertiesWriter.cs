/*
 * Writes the extended document properties through a writer opened on the context, pairing fixed
 * values with the security level, manager, company and hyperlink base from the built-in
 * properties, then closes with jpiFm.
 */
using ZenbeMex;

internal static class ExtendedPropertiesWriter
{
    internal static void Write(HC8 context)
    {
        eC8 writer = context.l(YFP.O(-746447884), YFP.O(-746447892), YFP.O(-745727344));
        writer.t();

        var props = context.j3().BuiltInDocumentProperties;
        writer.jpiFe(YFP.O(-746399053), YFP.O(-746187285));
        // Security is written as its underlying integer value, not as its enum name.
        writer.jpiFT(YFP.O(-746399059), (int)props.Security);
        writer.jpiFe(YFP.O(-746353448), YFP.O(-745845998));
        writer.jpiFN(YFP.O(-745679236), props.Manager);
        writer.jpiFe(YFP.O(-746020419), props.Company);
        writer.jpiFe(YFP.O(-746353428), YFP.O(-745845998));
        writer.jpiFe(YFP.O(-746353464), YFP.O(-745845998));
        writer.jpiFN(YFP.O(-746353525), props.HyperlinkBase);
        writer.jpiFe(YFP.O(-746353480), YFP.O(-745845998));
        writer.jpiFe(YFP.O(-746399038), IUb.b(983040));
        writer.jpiFm();
    }
}
