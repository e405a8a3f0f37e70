/*
 * Small standalone helpers. They cover a marker attribute, a reader step that skips a
 * length-prefixed block, a character filter, swapping and join checks on linked objects, and a
 * static hierarchy of keys built by appending string pieces to a parent key.
 */
using System;
using System.IO;

[AttributeUsage(AttributeTargets.Class)]
internal sealed class ClassMarkerAttribute : Attribute
{
    public ClassMarkerAttribute()
    {
    }
}

internal sealed class LengthPrefixedBlockSkipper
{
    /// <summary>
    /// The constructor consumes the block. It reads and discards a 16-bit value, then reads a
    /// 16-bit length and moves the stream past that many bytes, so a length of 10 leaves the stream
    /// 14 bytes past where it started.
    /// </summary>
    internal LengthPrefixedBlockSkipper(BinaryReader reader)
    {
        reader.ReadUInt16();
        uint bb = reader.ReadUInt16();
        reader.BaseStream.Position += bb;
    }
}

internal static class MicroSignFilter
{
    internal static bool IsNotMicroSign(char ch)
    {
        // Returns false only for this exact character and true for every other one.
        return !(ch == 'µ');
    }
}

internal sealed class LinkHelper
{
    public LinkHelper()
    {
    }

    internal static void SwapLinks(hla first, hla second)
    {
        // The first holder's value is saved before it is overwritten. After each assignment, b is
        // called on the new value with its new holder.
        Lla llaVar = first.gla1RIr();
        first.gla1RIs(second.gla1RIr());
        first.gla1RIr().b(first);
        second.gla1RIs(llaVar);
        second.gla1RIr().b(second);
    }

    internal static bool CanJoin(Bla first, Bla second)
    {
        // Either test passing is enough.
        return IsDirectFollower(first, second) || IsChainEnd(first, second);
    }

    private static bool IsDirectFollower(Bla first, Bla second)
    {
        // All five conditions must hold: second passes l() and not n(), second is first.F(), first
        // fails l(), and first passes p().
        if (!((hla)second).l())
        {
            return false;
        }
        if (second.n())
        {
            return false;
        }
        if (first.F() != second)
        {
            return false;
        }
        if (first.l())
        {
            return false;
        }
        if (!first.p())
        {
            return false;
        }
        return true;
    }

    private static bool IsChainEnd(Bla first, Bla second)
    {
        if (!second.n())
        {
            return false;
        }
        if (!second.w())
        {
            return false;
        }
        if (!second.p())
        {
            return false;
        }
        // Walks the F() chain from first until null, and every visited object must pass l(). For
        // first→A→second, a failing A gives false even though second comes later.
        bool flag = false;
        for (Bla bla = first.F(); bla != null; bla = bla.F())
        {
            if (!((hla)bla).l())
            {
                return false;
            }
            if (bla == second)
            {
                flag = true;
            }
        }
        return flag;
    }
}

internal abstract class ResourceKeys
{
    protected ResourceKeys()
    {
    }

    /// <summary>
    /// Static fields initialize in textual order, so each parent key must be declared above the
    /// keys built from it.
    /// </summary>
    public static readonly Ilb RootKey = new Ilb(iEb.i(-612750520));

    /// <summary>
    /// FirstLevelKey, SecondLevelKey and BranchKey1 append the same suffix id.
    /// </summary>
    public static readonly Ilb FirstLevelKey = new Ilb(RootKey + iEb.i(-612737348));

    public static readonly Ilb SecondLevelKey = new Ilb(FirstLevelKey + iEb.i(-612737348));

    public static readonly Ilb BranchKey = new Ilb(RootKey + iEb.i(-612746192));

    public static readonly Ilb BranchKey1 = new Ilb(BranchKey + iEb.i(-612737348));

    public static readonly Ilb BranchKey2 = new Ilb(BranchKey + iEb.i(-612737405));

    public static readonly Ilb BranchKey3 = new Ilb(BranchKey + iEb.i(-612746192));

    public static readonly Ilb BranchKey4 = new Ilb(BranchKey + iEb.i(-612746197));

    public static readonly Ilb BranchKey5 = new Ilb(BranchKey + iEb.i(-612746206));

    public static readonly Ilb BranchKey6 = new Ilb(BranchKey + iEb.i(-612750663));

    public static readonly Ilb BranchKey7 = new Ilb(BranchKey + iEb.i(-612750672));

    public static readonly Ilb BranchKey8 = new Ilb(BranchKey + iEb.i(-612750677));

    public static readonly Ilb BranchKey9 = new Ilb(BranchKey + iEb.i(-612750686));

    public static readonly Ilb BranchKey10 = new Ilb(BranchKey + iEb.i(-612750691));

    public static readonly Ilb BranchKey11 = new Ilb(BranchKey + iEb.i(-612750697));

    public static readonly Ilb BranchKey12 = new Ilb(BranchKey + iEb.i(-612396269));

    public static readonly Ilb BranchKey13 = new Ilb(BranchKey + iEb.i(-612750719));

    public static readonly Ilb BranchKey14 = new Ilb(BranchKey + iEb.i(-612750597));

    public static readonly Ilb BranchKey15 = new Ilb(BranchKey + iEb.i(-612750603));

    /// <summary>
    /// This key is built without RootKey as its parent.
    /// </summary>
    public static readonly Ilb StandaloneKey = new Ilb(iEb.i(-612750609));
}
