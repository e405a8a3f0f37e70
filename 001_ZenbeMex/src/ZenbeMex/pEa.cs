/*
 * Turns reader elements into comment nodes and comment range markers, and hands each built node
 * back to the reader. Method a loops from a start element while its d check holds: it builds a
 * Comment for each element whose name matches, skips the rest, and then calls DEa1RIU. Methods b
 * and c build range start and end nodes from an id and share ReadRangeProperty.
 */
using System;

using ZenbeMex.Fields;

namespace ZenbeMex
{
    internal static class pEa
    {
        internal static void a(DEa reader)
        {
            // A null start means there is nothing to read, so the method returns before DEa1RIU is
            // ever called.
            Mua fieldStart = reader.DEa1RIS(reader.y().v());
            if (fieldStart == null)
                return;

            while (fieldStart.d(iEb.i(-613385273)))
            {
                if (fieldStart.z() == iEb.i(-613376491))
                {
                    dYa commentData = new dYa(fieldStart);

                    Comment comment = new Comment(reader.AEa1RIa(), new jbb());
                    ((QY)comment).QY1RIc(commentData.m());
                    comment.Author = commentData.r();
                    comment.Initial = commentData.s();

                    // DateTime.MinValue means no date was read, so t stays unset; any other date
                    // is marked as local time without shifting its value.
                    if (commentData.p() != DateTime.MinValue)
                        comment.t(DateTime.SpecifyKind(commentData.p(), DateTimeKind.Local));

                    cFa.D().oFa1RIa(reader, comment);
                    reader.BEa1RIMa(comment);
                }
                else
                {
                    fieldStart.Lua1RIg();
                }
            }

            reader.DEa1RIU();
        }
        
        internal static void b(BEa reader)
        {
            Mua start = reader.AEa1RIb();

            string id = start.s();
            // An id for which VO.d is false produces no node; otherwise Tf.R converts the id for
            // the range start.
            if (!VO.d(id))
                return;
            CommentRangeStart cs = new CommentRangeStart(reader.AEa1RIa(), Tf.R(id));
            cs.i(ReadRangeProperty(start));
            reader.na(cs);
        }

        internal static void c(BEa reader)
        {
            Mua start = reader.AEa1RIb();

            string id = start.s();
            if (!VO.d(id))
                return;
            CommentRangeEnd ce = new CommentRangeEnd(reader.AEa1RIa(), Tf.R(id));
            ce.i(ReadRangeProperty(start));
            reader.na(ce);
        }

        private static Qab ReadRangeProperty(Mua element)
        {
            string rawName = element.i(iEb.i(-613376509), null);
            return Fva.G(rawName);
        }
    }
}
