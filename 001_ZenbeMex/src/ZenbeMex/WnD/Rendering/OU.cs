using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SizeF = System.Drawing.SizeF;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using DrawingColor = System.Drawing.Color;

namespace ZenbeMex.WnD.Rendering
{
    /// <summary>
    /// Base class for decoders that match a string against a list of ligature grammars.
    /// </summary>
    internal abstract class OUA : mUA
    {   
        /// <summary>
        /// Contructor.
        /// </summary>
        protected OUA(string lang, bool ambiEncs)
            : base(lang, ambiEncs)
        {
        }

        /// <summary>
        /// This does real work of decoding the string
        /// </summary>
        protected override zU9 mUAiFd(PC3 pdaStr, bool shapeLeftPresentation, bool flag)
        {
            if (pdaStr.n() == 0)
            {
                // An empty string yields null, not an empty glyph output.
                return null;
            }

            int i;
            lU9 liga = new lU9();
            // Work on a copy, because matched grammars are removed from this list and the rest are
            // needed afterwards for their default output.
            List<aC4> ligaGrammar = new List<aC4>(mUAiFn());
            
            int charPos = 0;
            while (charPos < pdaStr.n())
            {
                bool match = false;

                //Check all the ligatures to see if they match with string to be decoded.
                //At any given point we cant have two ligatures matching.
                for (i = 0; (i < ligaGrammar.Count) && !match; i++)
                {
                    int consumed;
                    zU9 liga_lIa = ligaGrammar[i].c(pdaStr, charPos, shapeLeftPresentation, flag, out consumed);
                    if (liga_lIa != null)
                    {
                        //Ligature found - this is output till far - remove this ligature
                        //from remaining list
                        match = true;
                        liga.u(liga_lIa);
                        // Removing the matched grammar means each grammar fills at most once, and
                        // the next position is tested again from the first remaining grammar.
                        ligaGrammar.RemoveAt(i);
                        
                        charPos += consumed;
                    }
                }

                //Symbols which no grammar understands: return NULL
                if (!match)
                {
                    // Any position that no remaining grammar can consume fails the whole string.
                    return null;
                }
            }

            //Nothing was produced by the grammars.
            //Return null
            if (liga.V() == 0)
            {
                // Null is returned even when every grammar matched but none produced glyphs.
                return null;
            }

            //Add the default output of all the unfilled grammars. A grammar that
            //must be filled makes the whole decoding fail.
            zU9 nullLiga;
            foreach (aC4 aC4_lIa in ligaGrammar)
            {
                // A grammar that must be filled but matched nothing makes the whole decoding fail.
                if (aC4_lIa.B())
                {
                    return null;
                }
                
                // Unfilled optional grammars may still add default glyphs.
                nullLiga = aC4_lIa.n(shapeLeftPresentation);
                if (nullLiga != null)
                {
                    liga.u(nullLiga);
                }                
            }            

            //Return the output glyps
            return liga.I();
        }
    }

    /// <summary>
    /// This is list for the collection of CIMGs. Duplicated CIMGs and CIMGs that
    /// intersect earlier ones can be removed from it.
    /// </summary>
	internal sealed class OUB : List<bUB>
	{
        /// <summary>
        /// Constructor
        /// </summary>
        public OUB()
        {            
        }

        /// <summary>
        /// This method removes the forward and backward duplicates.
        /// 
        /// Duliplicated are those CIMGs which are residing in the same place 
        /// on the image.
        /// </summary>
        /// <param name="tol">Tolerance value while comparing coincidence</param>
        /// <param name="forwDup">True if CIMG which is added later is duplicate</param>
        /// <param name="backDup">True If CIMG which is added first is duplicate</param>
		internal void d(float tol, bool forwDup, bool backDup)
        {
            // With zero or one entry there is no pair to compare.
            if (Count <= 1)
            {
                return;
            }

            int i, j, numIntersections, flagPos;
            // Entries are only flagged while scanning, so the indices used by the pair loops never
            // shift. One entry can be flagged by several pairs, so numIntersections counts marks,
            // not entries.
            bool[] deleteList = new bool[Count];

            numIntersections = 0;
            for (i = 0; i < Count; ++i)
			{
                for (j = i + 1; j < Count; ++j)
                {
                    //If the curent img matches with this one, mark it to be deleted
                    if ((forwDup && XUt.j(base[j].K(), base[i].K(), tol)) || (backDup && base[j].V(base[i], tol)))
                    {
                        // The later entry is dropped when it coincides with the earlier one, or
                        // when backward checking is on and it matches the earlier one.
                        deleteList[j] = true;
                        ++numIntersections;
                    }
                    //Backward duplicates
                    else if (backDup && base[i].V(base[j], tol))
                    {
                        // Otherwise the earlier entry is dropped when it matches the later one,
                        // but the scan still goes on comparing it with the rest.
                        deleteList[i] = true;
                        ++numIntersections;
                    }
                }
			}

            //Delete the marked duplicates
            if (numIntersections > 0)
            {
                // Remove from the end so that the indices of flagged entries not yet removed stay
                // valid.
                for (flagPos = Count; --flagPos >= 0; )
                {
                    if (deleteList[flagPos])
                    {
                        RemoveAt(flagPos);
                    }
                }
            }
		}

        /// <summary>
        /// This method removes the CIMGs from the given position on that intersect
        /// any of the CIMGs before it.
        /// </summary>
        /// <param name="lastIndex">Last same posted img starting pos</param>
		internal void v(int lastIndex)
        {
            //Check which of the later CIMGs intersect the earlier ones
            for (int i = Count; --i >= lastIndex; )
            {
                // Entries before lastIndex are never removed here.
                for (int j = 0; j < lastIndex; ++j)
                {
                    //If the curent img matches with this one, remove it
                    if (base[i].K().IntersectsWith(base[j].K()))
                    {                        
                        // Walking from the top down means this removal never shifts the entries
                        // below i that are still to be checked. The break is needed because index
                        // i now holds a different entry. Later entries are compared only with
                        // those before lastIndex, never with each other.
                        RemoveAt(i);
                        break;
                    }
                }
            }
		}
	}

    /// <summary>
    /// This is substitutes glyp fetcher.
    /// </summary>
    internal sealed class OUD : tUD
    {
        public OUD(bool flag, TUL fontInst)
            :base(flag, fontInst, new zUl(8, null))
        {            
        }        
    }
}
