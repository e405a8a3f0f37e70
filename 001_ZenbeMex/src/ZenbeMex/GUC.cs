/*
 * Fills the document's built-in properties from a qUO element cursor. d finds the properties
 * element through the reader, then walks its children and sets the matching property on
 * reader.T().BuiltInDocumentProperties according to each child's name. Two properties hold lists,
 * so d hands the element to ReadHeadingPairs or ReadTitlesOfParts. Each of these looks for a
 * vector child and delegates to ReadVector, which uses ReadVariant for variant entries. All
 * helpers share and advance the same qUO element passed down from d.
 */
using ZenbeMex.Properties;
using System;
using System.Collections.Generic;

namespace ZenbeMex
{
    internal static class GUC
    {
        ///<summary>
        /// Reads the built-in document properties from the reader's properties element.
        ///</summary>
        internal static void d(XUO reader)
        {
            // If u returns null there is no properties element, and the method returns without
            // touching the properties object.
            qUO element = reader.u(reader.M().u());
            if (element == null)
            {
                return;

            }
            BuiltInDocumentProperties properties = reader.T().BuiltInDocumentProperties;
            // Each pass reads the next child's name with s() and tests it against the known names
            // in turn; every matched branch ends with continue, so at most one handler runs per
            // child.
            while (element.t(YFP.O(-745680583)))
            {
                string str = element.s();
                if (str == YFP.O(-746352857))
                {
                    properties.Template = element.j();
                    continue;
                }
                if (str == YFP.O(-746399022))
                {
                    properties.n(element.Q());
                    continue;
                }
                if (str == YFP.O(-746022944))
                {
                    properties.Pages = element.Q();
                    continue;
                }
                if (str == YFP.O(-746353144))
                {
                    properties.Words = element.Q();
                    continue;
                }
                if (str == YFP.O(-746352681))
                {
                    properties.Characters = element.Q();
                    continue;
                }
                if (str == YFP.O(-746399053))
                {
                    properties.NameOfApplication = element.j();
                    continue;
                }
                if (str == YFP.O(-746399059))
                {
                    // The numeric value is cast straight to DocumentSecurity, so a number outside
                    // the enum's named values is stored as is.
                    properties.Security = (DocumentSecurity)element.Q();
                    continue;
                }
                if (str == YFP.O(-746352785))
                {
                    properties.Lines = element.Q();
                    continue;
                }
                if (str == YFP.O(-746352842))
                {
                    properties.Paragraphs = element.Q();
                    continue;
                }
                if (str == YFP.O(-746352891))
                {
                    properties.HeadingPairs = ReadHeadingPairs(element);
                    continue;
                }
                if (str == YFP.O(-746353424))
                {
                    properties.TitlesOfParts = ReadTitlesOfParts(element);
                    continue;
                }
                if (str == YFP.O(-745679236))
                {
                    properties.Manager = element.j();
                    continue;
                }
                if (str == YFP.O(-746020419))
                {
                    properties.Company = element.j();
                    continue;
                }
                if (str == YFP.O(-746353520))
                {
                    properties.CharactersWithSpaces = element.Q();
                    continue;
                }
                if (str == YFP.O(-746353525))
                {
                    properties.HyperlinkBase = element.j();
                    continue;
                }
                if (str == YFP.O(-746399038))
                {
                    // The version text is converted by IUb.Y before assignment instead of being
                    // stored as a string.
                    properties.Version = IUb.Y(element.j());
                    continue;
                }
                // These three names are matched and dropped: nothing is stored, and TUbiFb is not
                // called for them.
                if (str == YFP.O(-746353428) || str == YFP.O(-746399073) || str == YFP.O(-746399092))
                {
                    continue;
                }
                if (str == YFP.O(-746353448) || str == YFP.O(-746353464) || str == YFP.O(-746353480))
                {
                    // The value is read first and kept only when bu.T3 accepts it; it is then
                    // converted with bu.M3 and stored through properties.b under the child's name.
                    string name = element.j();
                    if (!bu.T3(name))
                        continue;
                    properties.b(element.s(), bu.M3(name));
                    continue;
                }
                // Any child name not matched above is passed to element.TUbiFb.
                element.TUbiFb();
            }
        }


        /// <summary>
        /// Scans the children until one matches the vector name and returns its parsed entries; if
        /// none is found it returns an empty array, not null.
        /// </summary>
        private static object[] ReadHeadingPairs(qUO element)
        {
            while (element.t(YFP.O(-746352891)))
            {
                if (element.s() == YFP.O(-746399119))
                {
                    return ReadVector(element);
                }
            }
            return new object[0];
        }

        private static string[] ReadTitlesOfParts(qUO element)
        {
            while (element.t(YFP.O(-746353424)))
            {
                if (element.s() == YFP.O(-746399119))
                {
                    object[] values = ReadVector(element);
                    // CopyTo casts each entry to string: null padding from ReadVector copies
                    // across as null, but a non-string entry would make CopyTo throw
                    // InvalidCastException.
                    string[] titles = new string[values.Length];
                    values.CopyTo(titles, 0);
                    return titles;
                }
            }
            return new string[0];
        }


        /// <summary>
        /// Reads a vector in two passes: first the declared count, then the child entries, where
        /// variant children go through ReadVariant and plain string children are read with j().
        /// </summary>
        private static object[] ReadVector(qUO element)
        {
            int count = 0;
            string name;
            while (element.I())
            {
                name = element.s();
                if (name == YFP.O(-745995442))
                {
                    // If the count name appears more than once, the last value wins; when it is
                    // absent, count stays 0.
                    count = element.a();
                }
            }
            List<object> values = new List<object>();
            while (element.B(YFP.O(-746399119), iCB.Element))
            {
                name = element.s();
                if (name == YFP.O(-746399147))
                {
                    values.Add(ReadVariant(element));
                    continue;
                }
                if (name == YFP.O(-746399141))
                {
                    values.Add(element.j());
                }
            }
            // Pads with a single null only when exactly one declared entry is missing: count 5
            // with 4 values read gives 5 entries, while count 6 with 4 values, or count 0, leaves
            // the list unchanged.
            if (count > values.Count && count <= values.Count + 1)
            {
                values.Add(null);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Returns whichever string or numeric child of the variant comes first, or null when it
        /// holds neither; other child names are passed over by the loop.
        /// </summary>
        private static object ReadVariant(qUO element)
        {
            while (element.t(YFP.O(-746399147)))
            {
                string name = element.s();
                if (name == YFP.O(-746399141))
                {
                    return element.j();
                }
                if (name == YFP.O(-746379626))
                {
                    return element.Q();
                }
            }
            return null;
        }
    }
}
