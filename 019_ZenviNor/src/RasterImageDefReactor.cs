/*
 * Writes an image-definition reactor object. CollectReferences turns the hexadecimal SoftOwner
 * into handle entries, and Close writes xdata, the reactor count and the class version, then ends
 * with OnInitialize, which emits every collected handle. CollectReferences therefore has to run
 * before Close for the handles to be written.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RasterImageDefReactor : CadObjectRecord3
{
    private readonly CadRasterImageDefReactor imageDefReactor;

    private List<HandleEntry> handles;

    public RasterImageDefReactor(BitWriter5 aCadStreamReader, CadRasterImageDefReactor imageDefReactor, DimensionData parent)
        : base(AcDbObjectType.IMAGEDEFREACTOR, parent)
    {
        SetBuffer(aCadStreamReader);
        this.imageDefReactor = imageDefReactor;
        // Starts empty, so OnInitialize writes no handles when SoftOwner is empty or
        // CollectReferences never ran.
        SetHandles(new List<HandleEntry>());
    }

    public override void Close()
    {
        WriteXData(imageDefReactor.XdataContainer);

        GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
        WriteInteger(imageDefReactor.Numreactors);
        GetObjectReader().__n235b4e91d08112807962a08f(true);
        GetObjectReader().__ne7c4a80647f50e22ac669485(false);

        WriteInteger(imageDefReactor.ClassVersion2);

        OnInitialize();
    }

    public override void CollectReferences(ItemCollection12 aStreamWriter)
    {
        if (!string.IsNullOrEmpty(imageDefReactor.SoftOwner))
        {
            // Parses SoftOwner as base 16; for example, "1F" gives 31. A string that is not hex
            // throws FormatException.
            long num = Convert.ToInt64(imageDefReactor.SoftOwner, 16);
            HandleEntry item = new HandleEntry();
            item.SetCode(4);
            item.SetIndex(CountSignificantBytes(num));
            item.SetHandle(num);
            GetHandles().Add(item);
            if (imageDefReactor.Numreactors > 0)
            {
                // The same entry is added a second time when there are reactors, so the handle is
                // written twice.
                GetHandles().Add(item);
            }
        }
    }

    private List<HandleEntry> GetHandles()
    {
        return handles;
    }

    private void SetHandles(List<HandleEntry> ignore)
    {
        handles = ignore;
    }

    protected override void OnInitialize()
    {
        foreach (HandleEntry item in GetHandles())
        {
            __n93c0563273cdad678246dfe8(item);
        }
    }
}
