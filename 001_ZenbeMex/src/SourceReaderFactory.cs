/*
 * Keeps the random source taken from a key context and builds key pairs from it. Create uses
 * whatever Insert last stored, and before any Insert it passes null to KeyMaterial.
 */
using ZenbeMex.Layout;
using ZenbeMex.Tables;
using ZenbeMex;

using ZenbeMex.Lists;

using ZenbeMex.Rendering;

using ZenbeMex.Notes;



using System.Drawing;


using GPoint = System.Drawing.Point;

using GSizeF = System.Drawing.SizeF;

using GMetafile = System.Drawing.Imaging.Metafile;

using GImage = System.Drawing.Image;

internal sealed class SourceReaderFactory : IEditableList
{
    private RandomSource randomSource;

    public SourceReaderFactory()
    {
    }


    public void Insert(KeyContext context)
    {
        randomSource = context.ejir();
    }

    public KeyPair Create()
    {
        KeyMaterial tp = new KeyMaterial(randomSource);
        return new KeyPair(tp.ToKeyHandle(), tp);
    }
}
