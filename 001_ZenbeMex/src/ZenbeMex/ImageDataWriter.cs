/*
 * Writes an image entry through the tag from writer.cURiFt(). Null data writes nothing, and the
 * namespace values depend on whether the writer's mode is Strict. kUN.d receives compression and
 * writer before the final tag.jpiFO() call.
 */
namespace ZenbeMex
{
    internal static class ImageDataWriter
    {
        internal static void WriteImageData(string relationshipId,
            string imageData,
            string s,
            string t,
            og<QU4> compression,
            bUV writer)
        {
            if (imageData == null)
                return;

            bool strict = writer.cURiFB() == cCb.Strict;

            kUR tag = writer.cURiFt();
            tag.jpiFv(relationshipId);
            tag.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, strict));

            // Data whose derived length exceeds 2235 is replaced by an empty string, so the value
            // written for it is empty.
            if (IN.K(IN.V(imageData)).Length > 2235)
                imageData = string.Empty;

            string value = MN.t(imageData) ? writer.bUViFt(imageData) : string.Empty;

            tag.jpiFY(YFP.O(-746338264), value);

            tag.O(YFP.O(-746337332), bUb.N(BUb.Relationships, strict));
            tag.O(YFP.O(-746341933), s);
            tag.O(YFP.O(-746341950), t);

            kUN.d(compression, writer);

            tag.jpiFO();
        }
    }
}
