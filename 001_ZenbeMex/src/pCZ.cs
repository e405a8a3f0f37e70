/*
 * Reads a repeat count from the current element's attributes, then adds that many yCZ items to the
 * target, each taken from the reader's indexed lookup. Three attribute names only raise a
 * formatting-loss warning, and any other name not claimed by i3 goes to Y3.
 */
using ZenbeMex;

internal static class pCZ
{
    internal static void d(OCZ reader, BC7 target)
    {
        reader.mK(null);
        ReadItems(reader, target, ReadRepeatCount(reader));
    }

    private static void ReadItems(OCZ reader, BC7 target, int count)
    {
        while (target != null && count-- > 0)
        {
            yCZ item = reader.TK()[reader.FK(), (YFP.O(-746486715)), reader.o(), true] as yCZ;
            // A result that is null or not a yCZ becomes a new instance, so each pass adds exactly
            // one item.
            if (item == null)
                item = new yCZ();
            target.B(item);
        }
    }

    private static int ReadRepeatCount(OCZ reader)
    {
        bCZ attributes = reader.YK();
        int count = 1;
        while (attributes.I())
        {
            if (reader.i3(attributes))
                continue;
            string name = attributes.s();
            if (name == (YFP.O(-746085112)))
                count = attributes.a();
            else if ((name == (YFP.O(-746083335))) || (name == (YFP.O(-746348452))) || (name == (YFP.O(-745882630))))
                reader.e3(WarningType.MajorFormattingLoss, false, (YFP.O(-746083361)));
            else
                reader.Y3((YFP.O(-746561511)), attributes.s());
        }
        return count;
    }
}
