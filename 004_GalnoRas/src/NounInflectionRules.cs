/*
 * Fills two lists of rules for English noun endings. AddPrimaryRules adds rules that turn plural
 * or possessive forms back into a base word, and AddSecondaryRules adds rules that go the other
 * way. Each rule pairs a CanProcess test on the last few letters with a Process that rewrites the
 * ending by Substring and concatenation. A minimum-length guard keeps every character read in
 * range. Several rules accept exactly the same words, so their place in the list is the only thing
 * that sets them apart.
 */
using System.Collections.Generic;

internal static partial class NounInflectionRules
{
    /// <summary>
    /// Three pairs here have identical tests: ALatinUmRule and ANoRule, IcesToXRule and
    /// IceToExRule, and VesToFRule and VesToFeRule. SingularSRule, which accepts any word of two or
    /// more letters ending in 's', is added after all the more specific 's' endings.
    /// </summary>
    public static void AddPrimaryRules(List<PathResolver> a)
    {
        a.Add(new SApostropheRule());
        a.Add(new PossessiveSRule());
        a.Add(new AeRule());
        a.Add(new EauxRule());
        a.Add(new IcesToXRule());
        a.Add(new IceToExRule());
        a.Add(new ALatinUmRule());
        a.Add(new ANoRule());
        a.Add(new EsToIsRule());
        a.Add(new IToUsRule());
        a.Add(new SibilantEsRule());
        a.Add(new IesToYRule());
        a.Add(new OesToORule());
        a.Add(new VesToFRule());
        a.Add(new VesToFeRule());
        a.Add(new SingularSRule());
    }

    /// <summary>
    /// DefaultSRule, added last, accepts any string, so this list always holds at least one rule
    /// that matches, even for an empty word.
    /// </summary>
    public static void AddSecondaryRules(List<PathResolver> a)
    {
        a.Add(new ApostropheSRule());
        a.Add(new AddPossessiveSRule());
        a.Add(new AToAeRule());
        a.Add(new EauToEauxRule());
        a.Add(new IxEixRule());
        a.Add(new UmToARule());
        a.Add(new OnToARule());
        a.Add(new IsToEsRule());
        a.Add(new UsToIRule());
        a.Add(new SibilantToEsRule());
        a.Add(new ConsonantYRule());
        a.Add(new OToOesRule());
        a.Add(new FToVesRule());
        a.Add(new FeToVesRule());
        a.Add(new DefaultSRule());
    }

    /// <summary>
    /// Matches a final 'y' whose preceding letter is not marked in LetterClasses.Vowels; the length
    /// check guarantees that letter exists. For example, "city" becomes "cit" plus "ies", giving
    /// "cities".
    /// </summary>
    private sealed class ConsonantYRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 1)
            {
                var c = a[b - 1];
                var  d = a[b - 2];

                if (c == 'y' && !LetterClasses.Vowels[d])
                    return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1) + "ies";
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in 'ix' or 'ex' and swaps those two letters for "ices",
    /// so "matrix" gives "matrices" and "index" gives "indices". A three-letter word such as "box"
    /// fails the length check.
    /// </summary>
    private sealed class IxEixRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];

                if ((d == 'i' || d == 'e') && c == 'x')
                    return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2) + "ices";
        }
    }

    /// <summary>
    /// Uses the same test as ANoRule, with only the output differing: "data" gives "datum" here,
    /// while ANoRule gives "daton".
    /// </summary>
    private sealed class ALatinUmRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 2)
                if (a[b - 1] == 'a')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1) + "um";
        }
    }

    /// <summary>
    /// Uses the same test as VesToFRule but adds "fe" after dropping 'ves', so "knives" gives
    /// "knife" here and "knif" there.
    /// </summary>
    private sealed class VesToFeRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];

                if (a[b - 3] == 'v')
                    if (d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 3) + "fe";
        }
    }

    /// <summary>
    /// Drops the final "es" after a sibilant ending, so "churches" gives "church" and "boxes" gives
    /// "box".
    /// </summary>
    private sealed class SibilantEsRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 5)
            {
                var c = a[b - 1];
                var d = a[b - 2];
                var e = a[b - 3];
                var d2 = a[b - 4];

                // Checks for six or more letters ending in "tches"; every such word also passes
                // the four-letter "ches" check below.
                if (a[b - 5] == 't')
                    if (d2 == 'c' && e == 'h' && d == 'e' && c == 's')
                        return true;
            }

            if (b > 4)
            {
                var c2 = a[b - 1];
                var d3 = a[b - 2];
                var e2 = a[b - 3];
                var f = a[b - 4];

                // Because && binds tighter than ||, this reads as 'c' or 's' before 'h', or "zz",
                // or "ss", giving the endings "ches", "shes", "zzes" and "sses".
                if ((f == 'c' || f == 's') && e2 == 'h' || f == 'z' && e2 == 'z' || f == 's' && e2 == 's')
                    if (d3 == 'e' && c2 == 's')
                        return true;
            }

            if (b > 3)
            {
                var c3 = a[b - 1];
                var d4 = a[b - 2];
                var e3 = a[b - 3];

                // Catches "ses", "xes" or "zes" on four or more letters; for example, "taxes"
                // gives "tax".
                switch (e3)
                {
                    case 's':
                    case 'x':
                    case 'z':
                        if (d4 == 'e' && c3 == 's')
                            return true;
                        break;
                }
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2);
        }
    }

    /// <summary>
    /// Forms a possessive by appending an apostrophe to any word of two or more letters ending in
    /// 's', so "cats" gives "cats'".
    /// </summary>
    private sealed class ApostropheSRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 1)
                if (a[b - 1] == 's')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a + "'";
        }
    }

    /// <summary>
    /// Accepts three or more letters ending in 'a' and swaps the 'a' for "on", so "criteria" gives
    /// "criterion".
    /// </summary>
    private sealed class ANoRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 2)
                if (a[b - 1] == 'a')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1) + "on";
        }
    }

    /// <summary>
    /// Accepts five or more letters ending in "ae" and drops the 'e', so "larvae" gives "larva".
    /// </summary>
    private sealed class AeRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 4)
            {
                var c = a[b - 1];

                if (a[b - 2] == 'a')
                    if (c == 'e')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1);
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in "on" and swaps them for 'a', so "criterion" gives
    /// "criteria".
    /// </summary>
    private sealed class OnToARule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];

                if (c == 'n' && d == 'o')
                    return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2) + "a";
        }
    }

    /// <summary>
    /// Requires four or more letters, so the letter read before "ies" exists; that letter must not
    /// be marked in LetterClasses.Vowels. For example, "cities" gives "city".
    /// </summary>
    private sealed class IesToYRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];
                var e = a[b - 3];
                var d2 = a[b - 4];

                if (!LetterClasses.Vowels[d2])
                    if (e == 'i' && d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 3) + "y";
        }
    }

    /// <summary>
    /// Keeps the 'i' and swaps "ces" for 'x', so "matrices" gives "matrix". IceToExRule accepts the
    /// same words.
    /// </summary>
    private sealed class IcesToXRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 5)
            {
                var c = a[b - 1];
                var d = a[b - 2];
                var e = a[b - 3];

                if (a[b - 4] == 'i')
                    if (e == 'c' && d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 3) + "x";
        }
    }

    /// <summary>
    /// Accepts five or more letters ending in "eaux" and drops the 'x', so "bureaux" gives
    /// "bureau".
    /// </summary>
    private sealed class EauxRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 4)
            {
                var c = a[b - 1];
                var d = a[b - 2];
                var e = a[b - 3];

                if (a[b - 4] == 'e')
                    if (e == 'a' && d == 'u' && c == 'x')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1);
        }
    }

    /// <summary>
    /// Accepts every string, including an empty one, and appends 's'.
    /// </summary>
    private sealed class DefaultSRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            return true;
        }

        protected override string Process(string a)
        {
            return a + "s";
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in "oes" and drops "es", so "heroes" gives "hero".
    /// </summary>
    private sealed class OesToORule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];

                if (a[b - 3] == 'o')
                    if (d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2);
        }
    }

    /// <summary>
    /// Accepts three or more letters ending in apostrophe-s and drops both characters, so "cat's"
    /// gives "cat".
    /// </summary>
    private sealed class PossessiveSRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 2)
            {
                var c = a[b - 1];

                if (a[b - 2] == '\'')
                    if (c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2);
        }
    }

    /// <summary>
    /// Accepts two or more letters ending in 'o' and appends "es", so "hero" gives "heroes".
    /// </summary>
    private sealed class OToOesRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 1)
                if (a[b - 1] == 'o')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a + "es";
        }
    }

    /// <summary>
    /// Accepts three or more letters ending in 'i' and swaps it for "us", so "cacti" gives
    /// "cactus".
    /// </summary>
    private sealed class IToUsRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 2)
                if (a[b - 1] == 'i')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1) + "us";
        }
    }

    /// <summary>
    /// Swaps a final "es" on four or more letters for "is", so "crises" gives "crisis". It also
    /// accepts every word that SibilantEsRule or OesToORule accepts.
    /// </summary>
    private sealed class EsToIsRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];

                if (a[b - 2] == 'e')
                    if (c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2) + "is";
        }
    }

    /// <summary>
    /// Uses the same test as IcesToXRule but drops four letters and adds "ex", so "indices" gives
    /// "index" and "matrices" gives "matrex".
    /// </summary>
    private sealed class IceToExRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 5)
            {
                var c = a[b - 1];
                var d = a[b - 2];
                var e = a[b - 3];

                if (a[b - 4] == 'i')
                    if (e == 'c' && d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 4) + "ex";
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in "um" and swaps them for 'a', so "datum" gives "data".
    /// </summary>
    private sealed class UmToARule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var  d = a[b - 2];

                if (c == 'm' && d == 'u')
                    return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2) + "a";
        }
    }

    /// <summary>
    /// Drops a final 's', so "cats" gives "cat". Every other primary rule whose ending is 's'
    /// accepts only words that pass this test too.
    /// </summary>
    private sealed class SingularSRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 1)
                if (a[b - 1] == 's')
                    return true;

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1);
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in "ves" and swaps them for 'f', so "wolves" gives
    /// "wolf".
    /// </summary>
    private sealed class VesToFRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var d = a[b - 2];

                if (a[b - 3] == 'v')
                    if (d == 'e' && c == 's')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 3) + "f";
        }
    }

    /// <summary>
    /// Accepts four or more letters ending in "us" and swaps them for 'i', so "cactus" gives
    /// "cacti".
    /// </summary>
    private sealed class UsToIRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 3)
            {
                var c = a[b - 1];
                var  d = a[b - 2];

                if (c == 's' && d == 'u')
                    return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 2) + "i";
        }
    }

    /// <summary>
    /// Accepts three or more letters ending in s-apostrophe and drops the apostrophe, so "cats'"
    /// gives "cats".
    /// </summary>
    private sealed class SApostropheRule : PathResolver
    {
        protected override bool CanProcess(string a)
        {
            var b = a.Length;

            if (b > 2)
            {
                var c = a[b - 1];

                if (a[b - 2] == 's')
                    if (c == '\'')
                        return true;
            }

            return false;
        }

        protected override string Process(string a)
        {
            return a.Substring(0, a.Length - 1);
        }
    }
}
