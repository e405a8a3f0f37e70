/*
 * Writes a fixed sequence of entries through a writer obtained from the builder: it opens with
 * t(), writes constants and the document's security, manager, company and hyperlink base
 * properties, and ends with apiFm().
 */
using ZenbeMex;

internal static class PC8
{
    internal static void d(BCS builder)
    {
        zC8 writer = builder.l(YFP.O(-237275938), YFP.O(-237275914), YFP.O(-237735413));
        writer.t();
        ZenbeMex.Properties.BuiltInDocumentProperties properties = builder.j3().BuiltInDocumentProperties;
        writer.apiFe(YFP.O(-237259519), YFP.O(-237013029));
        // Security is an enum, so it is written as its integer value.
        writer.apiFT(YFP.O(-237259465), (int) properties.Security);
        writer.apiFe(YFP.O(-237306902), YFP.O(-237887372));
        writer.apiFN(YFP.O(-237715921), properties.Manager);
        writer.apiFe(YFP.O(-237908187), properties.Company);
        writer.apiFe(YFP.O(-237306890), YFP.O(-237887372));
        writer.apiFe(YFP.O(-237307110), YFP.O(-237887372));
        writer.apiFN(YFP.O(-237307047), properties.HyperlinkBase);
        writer.apiFe(YFP.O(-237307126), YFP.O(-237887372));
        writer.apiFe(YFP.O(-237259504), rUb.b(983040));
        writer.apiFm();
    }
}
