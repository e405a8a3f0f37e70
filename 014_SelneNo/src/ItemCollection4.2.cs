/*
 * Lists entity records together with a settings record and a resource block map. Clone builds an
 * independent container: the settings are cloned and the block lists are rebuilt, but the records
 * and layers are shared.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class ItemCollection4 : NonGenericList, ICloneable
{
    private readonly List<CadEntityRecord3> items;
    private CadBlockParser resources;
    private CadBlockRecord settings;

    public ItemCollection4()
        : base(new List<CadEntityRecord3>())
    {
        // The base list and items are one and the same object, so adding through either is seen by
        // both.
        items = (List<CadEntityRecord3>)list;
        resources = new CadBlockParser();
        settings = new CadBlockRecord();
    }

    public CadBlockRecord GetSettings()
    {
        return settings;
    }

    public void SetSettings(CadBlockRecord a)
    {
        settings = a;
    }

    public CadBlockParser GetResources()
    {
        return resources;
    }

    public void SetResources(CadBlockParser a)
    {
        resources = a;
    }

    public void AddItems(CadEntityRecord3[] a)
    {
        items.AddRange(a);
    }

    public object Clone()
    {
        var copy = new ItemCollection4();

        // The copy holds the same record references in a new list.
        copy.AddItems(items.ToArray());

        copy.settings = (CadBlockRecord)settings.Clone();

        foreach (string recordName in resources.GetBlocks().Keys)
        {
            if (!copy.resources.GetBlocks().ContainsKey(recordName))
            {
                copy.resources.GetBlocks().Add(recordName, new List<NamedLayerSet>());
            }

            // Each layer set is recreated with the same name, and its layer objects are added by
            // reference.
            foreach (var oldRec in resources.GetBlocks()[recordName])
            {
                var newRec = new NamedLayerSet(oldRec.GetLayerName());
                foreach (var layer in oldRec.GetLayers())
                {
                    newRec.GetLayers().Add(layer);
                }

                copy.GetResources().GetBlocks()[recordName].Add(newRec);
            }
        }

        return copy;
    }
}
