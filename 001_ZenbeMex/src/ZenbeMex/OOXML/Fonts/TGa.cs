/*
 * Turns font attributes read from an XML element into binary font properties and also declares two
 * font metadata bases that differ only in the arguments they pass to MGa. TOa.EMa1RIc drives the
 * work: three list handlers and a loop over SimplePropertyNames each read an attribute from the
 * source through xOa1RIf and build a value. Each handler then asks a factory from mLa, looked up
 * by that same attribute key, for a gJa. Only non-null results are passed to map.j, and absent or
 * blank attributes are skipped rather than treated as errors.
 */
using System;
using System.Collections.Generic;

using ZenbeMex.OOXML.VML;
using ZenbeMex.Properties;

namespace ZenbeMex.OOXML.Fonts
{
    /// <summary>
    /// Base for font metadata files that are not embedded by default.
    /// </summary>
    internal abstract class TGa : MGa
    {
        /// <summary>
        /// Passes false and a null third argument, where TKa passes true and a PKa, and combines
        /// mMa.j with mMa.n(MIa.c) through mMa.m as the last argument.
        /// </summary>
        protected TGa(string resourceName) : base(
            resourceName,
            false,
            null,
            mMa.m(new JLa[] { mMa.j, mMa.n(MIa.c) }))
        {
        }
    }

    /// <summary>
    /// A font metadata file that is embedded by default.
    /// </summary>
    internal sealed class TKa : MGa
    {
        /// <summary>
        /// Passes true, a PKa built from 2d, and the shared mMa.byo value to the MGa base.
        /// </summary>
        internal TKa()
            : base(
                iEb.i(-612476870),
                true,
                new PKa(2d),
                mMa.byo)
        {
        }
    }

    /// <summary>
    /// Reads font attributes of an XML element and fills the font properties map
    /// with the binary properties calculated from them.
    /// </summary>
    internal sealed class TOa : EMa
    {
        public TOa()
        {
        }

        /// <summary>
        /// Attribute keys handled one value each by AddSimpleProperties. None of the three keys
        /// read by the list handlers appears here, so every attribute goes through exactly one
        /// path.
        /// </summary>
        private static readonly string[] SimplePropertyNames = new string[]
        {
            iEb.i(-612939402),
            iEb.i(-612939506),
            iEb.i(-613124610),
            iEb.i(-612898678),
            iEb.i(-612486093),
            iEb.i(-612486120),
            iEb.i(-612903103),
            iEb.i(-612475858),
            iEb.i(-612903248),
            iEb.i(-612903213),
            iEb.i(-612903500),
            iEb.i(-612482085),
            iEb.i(-612486131),
            iEb.i(-612903750),
            iEb.i(-612939398),
            iEb.i(-612486018),
            iEb.i(-612475774),
            iEb.i(-612898777),
            iEb.i(-613410467),
            iEb.i(-613124481),
            iEb.i(-613125327),
            iEb.i(-613291259),
            iEb.i(-612476724),
            iEb.i(-612486035),
            iEb.i(-612923216),
            iEb.i(-612486059),
            iEb.i(-612486073),
            iEb.i(-612486229),
            iEb.i(-613124257),
            iEb.i(-613124274),
            iEb.i(-612486242),
            iEb.i(-612486267),
            iEb.i(-612486161),
            iEb.i(-612486207),
            iEb.i(-612486347),
            iEb.i(-612922015),
            iEb.i(-613125192),
            iEb.i(-613125239),
            iEb.i(-612486373),
            iEb.i(-613411653),
            iEb.i(-612486399),
            iEb.i(-612486288),
            iEb.i(-612486301),
            iEb.i(-612486316),
            iEb.i(-612922323),
            iEb.i(-613125013),
            iEb.i(-613124902),
            iEb.i(-613125062),
            iEb.i(-613125092),
            iEb.i(-613125116),
            iEb.i(-613124887),
            iEb.i(-612486470),
            iEb.i(-612486495),
            iEb.i(-612478395),
            iEb.i(-612475664),
            iEb.i(-612486520),
            iEb.i(-612486419),
            iEb.i(-612486452),
            iEb.i(-612482144),
            iEb.i(-612476192)
        };

        /// <summary>
        /// Calculates binary properties.
        /// </summary>
        /// <param name="source">XML Element Source properties.</param>
        /// <param name="map">Font properties map.</param>
        protected override void EMa1RIc(xOa source, hJa map)
        {
            // The handlers share no state besides map, so this order only fixes the order in which
            // their results reach map.j.
            AddIntegerListProperty(source, map);
            AddTextListProperty(source, map);
            AddNumberListProperty(source, map);
            AddSimpleProperties(source, map);
        }

        /// <summary>
        /// Calculates binary property for a list of numbers.
        /// </summary>
        /// <param name="source">XML element source.</param>
        /// <param name="map">Target font properties map.</param>
        private static void AddNumberListProperty(xOa source, hJa map)
        {
            string str = source.xOa1RIf(iEb.i(-613125037));
            // A missing attribute, or one whose trimmed text fails the VO.d check, adds nothing to
            // map.
            if (str == null || !VO.d(str.Trim()))
                return;

            nMa list = new nMa();
            gJa stream1;

            // Commas and spaces both separate values, so "1.5, 2" yields "1.5" and "2". The empty
            // piece between ',' and ' ' is dropped by SplitAndTrim.
            foreach (string str2 in SplitAndTrim(str, new[] { ',', ' ' }))
            {
                double num = Tf.fa(str2);
                list.j(new PKa(num));
            }

            // The factory is looked up with the same key the attribute was read with, so attribute
            // and property stay paired.
            var binaryPropertyFactory = mLa.e(iEb.i(-613125037));
            stream1 = binaryPropertyFactory.GGa1RId(list, false, false);
            // A null result from the factory is skipped silently rather than reported.
            if (stream1 == null)
                return;

            map.j(stream1);
        }

        /// <summary>
        /// Calculates binary property for a list of words.
        /// </summary>
        /// <param name="source">XML element source.</param>
        /// <param name="map">Target font properties map.</param>
        private static void AddTextListProperty(xOa source, hJa map)
        {
            string str = source.xOa1RIf(iEb.i(-612481250));
            if (str == null || !VO.d(str.Trim()))
                return;

            nMa list = new nMa();
            gJa stream1;

            // Only spaces separate words here, so "a,b c" yields the two words "a,b" and "c".
            foreach (string txt in SplitAndTrim(str, new[] { ' ' }))
            {
                list.j(new WJa(txt));
            }

            LGa fabric = mLa.e(iEb.i(-612481250));
            stream1 = fabric.GGa1RId(list, false, false);
            if (stream1 == null)
                return;

            map.j(stream1);
        }

        /// <summary>
        /// Calculates binary property for a comma separated list of integers.
        /// </summary>
        /// <param name="source">XML element source.</param>
        /// <param name="map">Target font properties map.</param>
        private static void AddIntegerListProperty(xOa source, hJa map)
        {
            string str = source.xOa1RIf(iEb.i(-612903073));
            nMa list;

            if (str == null || !VO.d(str.Trim()))
                return;

            list = new nMa();

            // Unlike the number list, only commas split the text, so inner spaces stay in a piece
            // until Trim removes the outer ones.
            foreach (string variableReload in SplitAndTrim(str, new[] { ',' }))
            {
                // The regex is rebuilt for every piece. When it matches, every match of the second
                // pattern is removed from the piece; otherwise the piece is used unchanged.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(
                    iEb.i(-612486598));
                string CIV = regex.IsMatch(variableReload)
                                 ? System.Text.RegularExpressions.Regex.Replace(variableReload, iEb.i(-612486632), string.Empty)
                                 : variableReload;

                // MIa.a is added before an item only when list.e() is above zero, so it never
                // comes before the first item.
                if (list.e() > 0)
                    list.j(MIa.a);

                list.j(MIa.Lc(CIV));
            }

            {
                // Uses the same mLa.e lookup and null check as the other list handlers.
                var fist = mLa.e(iEb.i(-612903073));
                gJa binaryProperty = fist.GGa1RId(list, false, false);
                if (binaryProperty == null)
                    return;

                map.j(binaryProperty);
            }
        }


        private static void AddSimpleProperties(xOa source, hJa map)
        {
            MIa binaryBase1;
            string str;

            foreach (string name in SimplePropertyNames)
            {
                // Each key is read on its own, and a blank or absent attribute just moves on to
                // the next key.
                str = source.xOa1RIf(name);
                if (str == null || !VO.d(str.Trim()))
                    continue;

                // Text that jLa.k returns null for is skipped without adding anything.
                binaryBase1 = jLa.k(str);
                if (binaryBase1 == null)
                    continue;

                // Only a Byte-kind value read under one of the four keys checked next is rewrapped
                // as a gKa of kind gMa.DWord, built from MIa1RIYc(). Byte values under every other
                // key stay as parsed.
                if (binaryBase1.Zc() == oMa.Byte)
                {
                    if (name == iEb.i(-612939506)
                        || name == iEb.i(-612939402)
                        || name == iEb.i(-612898678)
                        || name == iEb.i(-612903500))
                    {
                        binaryBase1 = new gKa(binaryBase1.MIa1RIYc(), gMa.DWord);
                    }
                }

                GGa fist;
                gJa stream1;

                // Simple values use mLa.d and its c method, whereas the list handlers use mLa.e
                // and GGa1RId.
                fist = mLa.d(name);
                stream1 = fist.c(binaryBase1,
                                 false,
                                 false);

                if (stream1 == null)
                    continue;

                map.j(stream1);
            }
        }


        /// <summary>
        /// Splits specified string by the specified chars.
        /// </summary>
        /// <param name="input">Input string.</param>
        /// <param name="splitChars">Split chars.</param>
        /// <returns>The trimmed, non-empty parts of the input string.</returns>
        private static System.Collections.Generic.List<string> SplitAndTrim(string input, char[] splitChars)
        {
            System.Collections.Generic.List<string> list;
            string txt;
            string[] txts;

            list = new System.Collections.Generic.List<string>();
            // Callers only pass text that passed their null check, so Split always has input. For
            // example, " a, ,b " split on ',' gives " a", " " and "b ", and the result holds just
            // "a" and "b".
            txts = input.Split(splitChars);
            foreach (string txt1 in txts)
            {
                txt = txt1.Trim();
                if (!string.IsNullOrEmpty(txt))
                    list.Add(txt);
            }
            return list;
        }
    }
}
