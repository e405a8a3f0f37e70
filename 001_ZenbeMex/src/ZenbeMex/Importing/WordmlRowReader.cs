/*
 * Reads a WordML row-properties element into a row format object by dispatching on the name of
 * each child element. Each value is stored either through a setter on cdb or under a numeric key
 * through its qY view. ReadRowHeight handles the height child separately: it collects a height and
 * a rule in any order and supplies a default rule when only the height appears.
 */
using ZenbeMex.Tables;

namespace ZenbeMex.Importing
{
    /// <summary>
    /// Reads table row properties from WordML.
    /// </summary>
    class WordmlRowReader
    {
        /// <summary>
        /// Parses a WordML row properties element.
        /// </summary>
        internal static void ReadRowProperties(cdb rowFormat, BEa context)
        {
            Mua reader = context.AEa1RIb();
            // When this context check is true, the element is handed to reader.k() and none of its
            // children are read.
            if (context.jb().x())
            {
                reader.k();
                return;
            }

            // The parent name is captured before the loop so that reader.d can detect where this
            // element's children end.
            string parentName = reader.z();
            while (reader.d(parentName))
            {
                string name = reader.z();
                if (name == iEb.i(-613298046))
                    reader.k();
                else if (name == iEb.i(-613297933))
                    WordmlRowReader.ReadRowHeight(rowFormat, reader);
                else if (name == iEb.i(-613297974))
                    rowFormat.N(reader.F(null));
                else if (name == iEb.i(-613297956))
                {
                    // This value is stored twice: through M and under key 4251.
                    int value = reader.F(null);
                    rowFormat.M(value);
                    ((qY)rowFormat).h(4251, value);
                }
                else if (name == iEb.i(-613297952))
                    ((qY)rowFormat).h(5015, reader.u());
                else if (name == iEb.i(-612428241))
                    m8a.j(context, rowFormat);
                else if (name == iEb.i(-613298082))
                    rowFormat.wa(QXa.a(reader.t(), null));
                else if (name == iEb.i(-613298069))
                {
                    PreferredWidth width = reader.M(null);
                    if (width != null)
                        ((qY)rowFormat).h(4290, width);
                }
                else if (name == iEb.i(-613298053))
                    ((qY)rowFormat).h(4040, reader.r());
                else if (name == iEb.i(-613298165))
                    ((qY)rowFormat).h(4360, !reader.r());
                else if (name == iEb.i(-613298149))
                    reader.Lua1RIg();
                else if (name == iEb.i(-613298119))
                    ((qY)rowFormat).h(5104, reader.u());
                else
                    reader.Lua1RIg();
            }
        }

        private static void ReadRowHeight(cdb rowFormat, Mua reader)
        {
            // The two flags record which of the pair appeared, so the default rule can be decided
            // only after the loop has seen every item.
            bool hasHeightRule = false;
            bool hasHeight = false;

            while (((Lua)reader).r())
            {
                string name = reader.z();
                if (name == iEb.i(-613115067))
                {
                    rowFormat.I(reader.G());
                    hasHeight = true;
                }
                else if (name == iEb.i(-612429717))
                {
                    rowFormat.ya(QXa.c(((Lua)reader).B()));
                    hasHeightRule = true;
                }
                else
                {
                    // An unexpected name produces an UnexpectedContent warning with a WordML
                    // source instead of an exception, and the loop goes on with the next item.
                    reader.o(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.WordML, string.Format(iEb.i(-613063769), reader.z()));
                }
            }

            // A height given without a rule is treated as a minimum.
            if (hasHeight && !hasHeightRule)
                rowFormat.ya(ZenbeMex.HeightRule.AtLeast);
        }
    }
}
