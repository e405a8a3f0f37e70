/*
 * Writes a smart tag as nested elements: an opening element with Uri and Element attributes, then
 * an optional properties block. WriteStart leaves the outer element open, so callers must follow
 * it with WriteEnd after the tag's content.
 */
using System;

internal static class SmartTagXmlWriter
{
    internal static void WriteStart(ZenbeMex.Markup.SmartTag smartTag, VCk writer)
    {
        writer.jpiFv(YFP.O(-746437408));
        writer.O(YFP.O(-746436957), smartTag.Uri);
        writer.O(YFP.O(-746437423), smartTag.Element);
        SmartTagXmlWriter.WriteProperties(smartTag.Properties, writer);
    }

    private static void WriteProperties(ZenbeMex.Markup.CustomXmlPropertyCollection properties, VCk writer)
    {
        // An empty collection writes nothing, not even the wrapper element.
        if (properties.Count == 0)
        {
            return;
        }
        writer.jpiFv(YFP.O(-746437439));
        foreach (ZenbeMex.Markup.CustomXmlProperty property in properties)
        {
            writer.jpiFv(YFP.O(-746437444));
            writer.O(YFP.O(-746436957), property.Uri);
            writer.O(YFP.O(-746450383), property.Name);
            writer.O(YFP.O(-746447120), property.Value);
            writer.jpiFO();
        }
        writer.jpiFO();
    }

    internal static void WriteEnd(VCk writer)
    {
        // Closes the element that WriteStart left open.
        writer.jpiFO();
    }
}
