/*
 * Property bag that passes mgb a new settings panel, a list holding 5 and the value 1. It builds a
 * collection holding one new dmy, registers two entries through uje, and finally calls adyw.
 */
using System.Collections.Generic;

#pragma warning disable 108

internal sealed partial class ComponentHost : PropertyBagBase
{
    acp<dmy> items;
    SettingsPanel panel;

    public ComponentHost()
    {
        mgb(new SettingsPanel());
        items = new acp<dmy>();
        dmy item = new dmy();
        items.ilv(item);
        mgb(new List<int>(new int[] { 5 }));
        mgb(1);
        uje(StringTable.szd(1625647775), mgb().__n4afe97c2b6d8dccec13c47e8());
        uje(StringTable.szd(1625646171), items.ilx());
        adyw();
    }
}

#pragma warning restore 108
