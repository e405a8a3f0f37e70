/// <summary>
/// Sets cleanup option flags on a field from the field's name and its mail merge settings, and
/// picks a merge handler for a field. The a/c pair sets the flagged bit, while b/d leave it off. a
/// and b use the field's own MailMerge.
/// </summary>
internal static class Dha
{
    internal static void a(ZenbeMex.Fields.Field field)
    {
        c(field, null);
    }

    internal static void c(ZenbeMex.Fields.Field field, ZenbeMex.MailMerging.MailMerge mailMerge)
    {
        SetCleanupOptions(field, mailMerge, true);
    }

    internal static void b(ZenbeMex.Fields.Field field)
    {
        d(field, null);
    }

    internal static void d(ZenbeMex.Fields.Field field, ZenbeMex.MailMerging.MailMerge mailMerge)
    {
        SetCleanupOptions(field, mailMerge, false);
    }

    private static void SetCleanupOptions(ZenbeMex.Fields.Field field, ZenbeMex.MailMerging.MailMerge mailMerge, bool isFlagged)
    {
        if (mailMerge == null)
        {
            mailMerge = field.V().MailMerge;
        }

        // Example: take an unflagged field whose name differs from the checked constant, with P()
        // and CleanupParagraphsWithPunctuationMarks true and S() false. It gets Qga4rUn, Qga8rUn
        // and Qga7rUn.
        Qga options = 0;
        if (!field.ca().ia().Equals(iEb.i(-613080427), System.StringComparison.Ordinal))
        {
            options |= Qga.Qga4rUn;
        }
        if (isFlagged)
        {
            options |= Qga.Qga5rUn;
        }
        if (mailMerge.S())
        {
            options |= Qga.Qga6rUn;
        }
        if (mailMerge.P())
        {
            options |= Qga.Qga8rUn;
            // Qga7rUn is only ever added together with Qga8rUn.
            if (mailMerge.CleanupParagraphsWithPunctuationMarks)
            {
                options |= Qga.Qga7rUn;
            }
        }

        field.a.T(options);
    }

    internal static Iga f(ZenbeMex.Fields.Field field, string name)
    {
        ZenbeMex.MailMerging.MailMerge mailMerge = field.V().MailMerge;
        if (mailMerge.M())
        {
            return new Jga(field, name);
        }
        c(field, mailMerge);

        return null;
    }

    /// <summary>
    /// With no merge info, the choice falls to f. When g() is true on the info, an Mga is returned;
    /// otherwise the field gets flagged cleanup options and null is returned.
    /// </summary>
    internal static Iga g(ZenbeMex.Fields.Field field, string name)
    {
        uda mergeInfo = field.da().Pa().f(field);
        if (mergeInfo == null)
        {
            return f(field, name);
        }

        if (mergeInfo.g())
        {
            return new Mga(field, mergeInfo.uda1RIh());
        }
        else
        {
            Dha.a(field);
            return null;
        }
    }
}
