/*
 * Describes a format whose extension comes from abky() as a fixed string. abkx passes the
 * requested feature to eckq together with true, eckr() and ecks(). ToString prints only the
 * extension when ecks() is null or empty; otherwise it lists the extension, the modifiers and
 * eckr() converted to an int, on separate lines.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

internal class NameListProvider : smb
{
    public NameListProvider() : base()
    {
    }

    public override Collection<string> abkx(string feature)
    {
        return eckq(feature, true, eckr(), ecks());
    }

    public override string ToString()
    {
        if (string.IsNullOrEmpty(ecks()))
            return string.Format("Markdown Format.  Extension: {0}", abky());

        return string.Format("Markdown Format.{2}  Extension: {0}{2}  Modifiers: {1}{2}  HTML Version: {3}", abky(), ecks(), Environment.NewLine, System.Convert.ToInt32(eckr()));
    }

    [SpecialName]
    public override string abky()
    {
        return "jira";
    }
}
