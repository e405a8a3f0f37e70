/// <summary>
/// Reads a compatibility-settings XML part into document options, view options and context flags.
/// Before looking for the part it sets DoNotUseHTMLParagraphAutoSpacing to true, so that value
/// holds unless a setting overrides it. The readers descend from the root to the groups element,
/// then to each group, and then to settings, items or nested groups. Items lead to subgroups, which
/// contain settings. Unknown elements are skipped, and recognised but unsupported ones add
/// MinorFormattingLoss warnings. A ref flag passed through every level lets one setting cancel the
/// default block applied at the end.
/// </summary>
internal static class CompatibilitySettingsImporter
{
    internal static void ImportCompatibilitySettings(DocumentContext9 context)
    {
        var owner = context.eoey();
        var options = owner.fcyf().bydq;
        options.DoNotUseHTMLParagraphAutoSpacing = true;

        var snippet = context.eoez().eqce(new string[] { StringTable2.Lookup(-2076285191) });
        // When the part is missing the method returns here, so the default block below is not
        // applied either.
        if (snippet == null)
            return;
        var reader = new PathDataStream(snippet.GetBuffer());
        // The reader is handed to the context here, and every Read* helper below gets its reader
        // through context.eofa() rather than as a parameter.
        context.eoeu(reader);

        // This stays true unless ReadSetting reads false for the matching setting name.
        var applyDefaults = true;

        DocumentContext9.eoes(context, StringTable2.Lookup(-2076586645));
        while (reader.bcub(StringTable2.Lookup(-2076586645)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076723168))
            {
                ReadGroups(context, ref applyDefaults);
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        if (applyDefaults)
        {
            var document = context.eoey();
            var compatibility = context.eoey().fcyf().bydq;
            // The parse state is created if it is absent, so the two calls after it have an object
            // to work on.
            if ((document.fcvt() == null))
                document.fcuv(new ParseState3());
            document.fcvt().evfv(true);
            document.fcvt().evfu();
            compatibility.figq().diyi(new PartReference(StringTable2.Lookup(-2076783032), StringTable2.Lookup(-2076586605), StringTable2.Lookup(-2076985988)));
        }
    }

    private static void ReadGroups(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        while (reader.bcub(StringTable2.Lookup(-2076723168)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076586580))
            {
                ReadGroup(context, ref applyDefaults);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadGroup(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        // In this attribute pass a matching attribute only adds a warning, with the second
        // argument false, and is not otherwise applied.
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076914704))
            {
                context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, false, StringTable2.Lookup(-2076586538));
            }
        }

        while (reader.bcub(StringTable2.Lookup(-2076586580)))
        {
            var name = reader.GetLocalName();
            // A nested group recurses into ReadGroup with the same flag, so a setting at any depth
            // can clear it.
            if (name == StringTable2.Lookup(-2076586511))
                ReadSetting(context, ref applyDefaults);
            else if (name == StringTable2.Lookup(-2076586521))
                ReadItem(context, ref applyDefaults);
            else if (name == StringTable2.Lookup(-2076587007))
                context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, true, StringTable2.Lookup(-2076586538));
            else if (name == StringTable2.Lookup(-2076586580))
                ReadGroup(context, ref applyDefaults);
            else
                context.eofa().SkipToEnd();
        }
    }

    private static void ReadSubgroup(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076914704))
            {
                context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, false, StringTable2.Lookup(-2076586963));
            }
        }

        // Subgroups read settings only. Items and the other recognised name produce a warning
        // instead.
        while (reader.bcub(StringTable2.Lookup(-2076586942)))
        {
            var name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076586511))
                ReadSetting(context, ref applyDefaults);
            else if (name == StringTable2.Lookup(-2076587007) || name == StringTable2.Lookup(-2076586521))
                context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, true, StringTable2.Lookup(-2076586963));
            else
                context.eofa().SkipToEnd();
        }
    }

    private static void ReadItem(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        var s1 = reader.GetAttribute(StringTable2.Lookup(-2076914704), string.Empty);

        // A missing attribute defaults to an empty string, which cannot match here, so it takes
        // the warning branch.
        if (s1 == StringTable2.Lookup(-2076586898))
        {
            ReadItemChildren(context, ref applyDefaults);
        }
        else
        {
            context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, DocumentContext9.eoew(string.Format(StringTable2.Lookup(-2076586854), reader.GetValue())) + StringTable2.Lookup(-2076586804));
        }
    }

    private static void ReadItemChildren(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        while (reader.bcub(StringTable2.Lookup(-2076586521)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076586942))
            {
                ReadSubgroup(context, ref applyDefaults);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadSetting(DocumentContext9 context, ref bool applyDefaults)
    {
        var reader = context.eofa();
        var document = context.eoey();
        var compat = document.fcyf().bydq;

        var s1 = reader.GetAttribute(StringTable2.Lookup(-2076914704), null);
        // A setting without the attribute is ignored, and no warning is added.
        if (s1 == null)
            return;

        if (s1 == StringTable2.Lookup(-2076586176))
        {
            applyDefaults = reader.ReadBool();
        }
        else if (s1 == StringTable2.Lookup(-2076586132))
        {
            context.eofq(reader.ReadBool());
        }
        else if (s1 == StringTable2.Lookup(-2076586109))
        {
            context.eoey().fcyf().byeu(reader.ReadBool());
        }
        else if (s1 == StringTable2.Lookup(-2076586031))
        {
            compat.DoNotUseHTMLParagraphAutoSpacing = reader.ReadBool();
        }
        else if (s1 == StringTable2.Lookup(-2076586070))
        {
            // The value is stored inverted: reading true sets NoLeading to false.
            compat.NoLeading = !reader.ReadBool();
        }
        else if (s1 == StringTable2.Lookup(-2076585985))
        {
            // The integer read is cast directly to ZoomType.
            context.eoey().ViewOptions.ZoomType = (ZenbeMex.Settings.ZoomType)reader.ReadInt();
        }
        else if (s1 == StringTable2.Lookup(-2076955344))
        {
            context.eoey().ViewOptions.ZoomPercent = reader.ReadInt();
        }
        else if (s1 == StringTable2.Lookup(-2076586008))
        {
            compat.ApplyBreakingRules = reader.ReadBool();
        }
        else
        {
            // The unrecognised setting name is formatted into the warning text.
            context.eoes(ZenbeMex.WarningType.MinorFormattingLoss, DocumentContext9.eoew(string.Format(StringTable2.Lookup(-2076586475), s1)) + StringTable2.Lookup(-2076586429));
        }
    }
}
