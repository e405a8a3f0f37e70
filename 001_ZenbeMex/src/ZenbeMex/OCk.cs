/*
 * Fills a Frameset tree from a stream of named values. Each reader method takes a fresh KUb from
 * reader.hUCiFv() and loops while t returns true for the tag of the element it is reading. On each
 * pass it reads a name and dispatches on it, and names it does not handle go to TUbiFb. Read
 * handles the frameset level and recurses for nested framesets, ReadChildFrameset fills single
 * frames, and ReadFramesetInitialParams reads the initial-params element. New children are added
 * to the parent's ChildFramesets before they are filled, and isEastAsian passes down unchanged.
 */
using System;
using ZenbeMex.Framesets;
namespace ZenbeMex
{
    /// <summary>
    /// Reads framesets and their frames.
    /// </summary>
    internal static class OCk 
    {
        /// <summary>
        /// Shared by every ReadFramesetColor call; Trim strips any run of these characters from
        /// both ends.
        /// </summary>
        private static readonly char[] s_trimChars = new char[]{'*', '%'};
        internal static void Read(CUC reader, Frameset parent, bool isEastAsian)
        {
            KUb sprmReader = reader.hUCiFv();

            while (sprmReader.t(YFP.O(-746453386)))
            {
                string name = sprmReader.s();
                if (name == YFP.O(-746531122))
                {
                    parent.S(JCb.N(sprmReader.U()));
                }
                else if (name == YFP.O(-746531113))
                {
                    ReadFramesetInitialParams(reader, parent);
                }
                else if (name == YFP.O(-745723766))
                {
                    ReadFramesetColor(parent, sprmReader.U());
                }
                else if (name == YFP.O(-745852867))
                {
                    parent.I(sprmReader.U());
                }
                else if (name == YFP.O(-746008212))
                {
                    Frameset childFrame = new Frameset();
                    parent.ChildFramesets.v(childFrame);
                    ReadChildFrameset(reader, childFrame, isEastAsian);
                }
                else if (name == YFP.O(-746453386))
                {
                    Frameset childFrameset = new Frameset();
                    parent.ChildFramesets.v(childFrameset);                    
                    // The nested frameset reads through the same reader, so nesting depth maps
                    // onto recursion depth, and the outer loop resumes once the inner one returns.
                    Read(reader, childFrameset, isEastAsian);                    
                }
                else
                {
                    sprmReader.TUbiFb();
                }
            }
        }
        private static void ReadFramesetInitialParams(CUC reader, Frameset parent)
        {
            KUb sprmReader = reader.hUCiFv();
            // tran is fetched once, before the loop, and only the H call uses it.
            rUb tran = reader.FK();
            while (sprmReader.t(YFP.O(-746531113)))
            {
                string name = sprmReader.s();
                if (name == YFP.O(-746531144) || name == YFP.O(-746531158))
                {
                    if (sprmReader.I())
                        parent.q(JCb.g(sprmReader.s()));
                }
                else if (name == YFP.O(-745882741))
                {
                    parent.h(IUb.U(sprmReader.U()));
                }
                else if (name == YFP.O(-745835794))
                {
                    parent.x(sprmReader.H(tran));
                }
                else
                {
                    sprmReader.TUbiFb();
                }
            }
        }
        private static void ReadChildFrameset(CUC reader, Frameset parent, bool isEastAsian)
        {
            KUb sprmReader = reader.hUCiFv();
            while (sprmReader.t(YFP.O(-746008212)))
            {
                string name = sprmReader.s();
                if (name == YFP.O(-745852867))
                {
                    parent.I(sprmReader.U());
                }
                else if (name == YFP.O(-745893540))
                {
                    parent.V(sprmReader.U());
                }
                else if (name == YFP.O(-746531209))
                {
                    // For East Asian input the value is not read with U. It comes from
                    // reader.hUCiFb applied to the O lookup, which passes null as its second
                    // argument.
                    parent.K(isEastAsian ? reader.hUCiFb(sprmReader.O(YFP.O(-745882630), null)) : sprmReader.U());
                }
                else if (name == YFP.O(-746427947))
                {
                    SetFramesetBorderType(parent, sprmReader.U());
                }
                else if (name == YFP.O(-746531220))
                {
                    parent.X(sprmReader.I());
                }
                else if (name == YFP.O(-746531238))
                {
                    parent.U(sprmReader.I());
                }
                else if (name == YFP.O(-745723766))
                {
                    ReadFramesetColor(parent, sprmReader.U());
                }
                else if (name == YFP.O(-746531175))
                {
                    parent.z(sprmReader.X());
                }
                else if (name == YFP.O(-746531188))
                {
                    parent.l(sprmReader.X());
                }
                else if (name == YFP.O(-746531275))
                {
                    continue;
                }
                else
                {
                    sprmReader.TUbiFb();
                }
            }
        }
        private static void SetFramesetBorderType(Frameset frameset, string val)
        {
            // Only three values are accepted. Anything else throws InvalidOperationException with
            // the value in its message, so an unexpected border type stops the read instead of
            // being skipped like an unknown name.
            if (val == YFP.O(-745723582))
            {
                frameset.P(DU7.Raised);
            }
            else if (val == YFP.O(-745972161))
            {
                frameset.P(DU7.Sunken);
            }
            else if (val == YFP.O(-745969139))
            {
                frameset.P(DU7.Flat);
            }
            else
            {
                throw new InvalidOperationException(string.Format(YFP.O(-746531292), val));
            }
        }
        private static void ReadFramesetColor(Frameset frameset, string val)
        {
            // The suffixes are tested in order with ordinal comparison, and a value matching
            // neither gets Auto. The kind is decided before trimming, so the marker characters
            // still count here.
            if (val.EndsWith(YFP.O(-745846749), StringComparison.Ordinal))
            {
                frameset.i(EU7.Custom);
            }
            else if (val.EndsWith(YFP.O(-745829628), StringComparison.Ordinal))
            {
                frameset.i(EU7.MenuText);
            }
            else
            {
                frameset.i(EU7.Auto);
            }
            // Trim then drops every leading and trailing '*' or '%': a value of "**5%" reaches
            // bu.h as "5".
            val = val.Trim(s_trimChars);
            frameset.w(bu.h(val));
        }
    }
}
