/*
 * Fills in a smart tag from the XML part map entry at the given index. The element name and URI
 * come from the entry's element info, then one custom XML property is added for each key and value
 * pair, with an empty second argument. An index with no entry does nothing.
 */
using System;
using ZenbeMex.Markup;

internal sealed class SmartTagBinder : NodeWalker
{
    public SmartTagBinder()
    {
    }

    protected override void ProcessNode(BindingContext context, int index)
    {
        XmlPartMap map = context.brtl();
        MappingEntry entry = map.buyn(index);
        if (entry != null)
        {
            SmartTag smartTag = context.clry().epub();
            ElementInfo element = map.buyo(entry.erxh);
            smartTag.Element = element.dfls;
            smartTag.Uri = element.dflr;
            // erxi and erxj are parallel index arrays into the map's strings, so erxj must be at
            // least as long as erxi.
            for (int i = 0; i < entry.erxi.Length; i++)
            {
                string key = map.buyp(entry.erxi[i]);
                string value = map.buyp(entry.erxj[i]);
                smartTag.Properties.fgza(new CustomXmlProperty(key, string.Empty, value));
            }
        }
    }
}
