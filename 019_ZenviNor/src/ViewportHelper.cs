/*
 * Computes a viewport's scale as its height divided by its view height. When the view height is
 * near zero in layout mode, it takes the view height from Acad xdata instead. The result is cached
 * on the viewport. It also lists the names of the layers frozen in a viewport by matching layer
 * handles.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

internal sealed class ViewportHelper
{
    public static double GetViewportScale(CadViewport viewport, CadRenderer renderer)
    {
        // NaN marks the scale as not yet computed. Once it is cached, the stored value is returned
        // without recomputing.
        if (double.IsNaN(viewport.GetCachedScale()))
        {
            double viewHeight = viewport.ViewHeight;
            if (Math.Abs(viewport.ViewHeight) < 0.0001f)
            {
                if (renderer.IsLayoutMode())
                {
                    CadXdata acadData = viewport.XdataContainer.GetAcadData();
                    bool found = false;
                    if (acadData != null)
                    {
                        if (acadData.DataList.Count > 0)
                        {
                            for (int i = 0; i < acadData.DataList.Count; i++)
                            {
                                // After an entry with code 1000 matching the resource string, the
                                // first entry with code 1040 triggers a read. The view height is
                                // taken from the entry after it, not from the 1040 entry itself.
                                if (acadData.DataList[i].Code == 1000 && acadData.DataList[i].Value == ResourceStrings2.GetString(-923311353))
                                {
                                    found = true;
                                }
                                if (found && acadData.DataList[i].Code == 1040)
                                {
                                    viewHeight = acadData.DataList[i + 1].GetDoubleValue();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // If the view height is still near zero, scale 1 is cached. Otherwise, for example,
            // Height 10 and viewHeight 40 give 0.25.
            if (Math.Abs(viewHeight) < 0.0001f)
            {
                viewport.SetCachedScale(1d);
                return 1d;
            }
            double scale = viewport.Height / viewHeight;
            viewport.SetCachedScale(scale);
            return scale;
        }
        return viewport.GetCachedScale();
    }

    public static List<string> GetFrozenLayerNames(CadViewport viewport, CadLayersList layers)
    {
        // Names come out in the order of the layer list. An empty frozen list returns an empty
        // result without scanning the layers.
        List<string> frozenIds = viewport.FrozenLayerObjectIdList;
        List<string> names = new List<string>();
        if (frozenIds.Count > 0)
        {
            foreach (CadLayerTable layer in layers)
            {
                if (frozenIds.Contains(layer.ObjectHandle))
                {
                    names.Add(layer.Name);
                }
            }
        }
        return names;
    }
}
