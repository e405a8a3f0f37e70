/*
 * Holds three related objects and returns each one through a getter. The first and third are
 * required, but the second may be null. Duplicate makes a new triple that shares the same three
 * objects instead of copying them. ToString prints each part on its own labelled line.
 */
using System;
using System.Text;

internal class ResourceTriple
{
    private MatchResult First;
    private TreeNode Second;
    private FlaggedEquatable Third;

    public ResourceTriple(MatchResult first, TreeNode second, FlaggedEquatable third)
    {
        // Null first or third arguments throw NullReferenceException rather than
        // ArgumentNullException; the third is checked first.
        if (third == null) throw new NullReferenceException("WB musn't be 0");
        if (first == null) throw new NullReferenceException("Form musn't be 0");

        this.First = first;
        this.Second = second;
        this.Third = third;
    }

    public MatchResult FirstPart()
    {
        return this.First;
    }

    public FlaggedEquatable ThirdPart()
    {
        return this.Third;
    }

    public TreeNode SecondPart()
    {
        return this.Second;
    }

    public Object Duplicate()
    {
        return new ResourceTriple(this.FirstPart(), this.SecondPart(), this.ThirdPart());
    }

    public override String ToString()
    {
        // The last line has no trailing newline; for a null second part, StringBuilder appends
        // nothing after "Form=".
        StringBuilder b = new StringBuilder("");

        b.Append("WB="); b.Append(this.FirstPart()); b.Append('\n');
        b.Append("Form="); b.Append(this.SecondPart()); b.Append('\n');
        b.Append("Zip="); b.Append(this.ThirdPart()); b.Append("");

        return b.ToString();
    }
}
