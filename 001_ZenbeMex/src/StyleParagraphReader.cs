/// <summary>
/// Reads style-sheet entries: some named elements set defaults on the document's style sheet, and
/// others set pending per-style values held in fields. In CompatMode.any each style record stores
/// the pending values for its identifier and then resets them from the sheet's defaults. Attributes
/// in that mode only reset the pending values, and nested style scopes reuse this same reader, so
/// they share the pending state. Anything not handled here goes to the base handler.
/// </summary>
internal sealed class StyleParagraphReader : FieldHandlerBase
{
    /// <summary>
    /// Pending values for the next style record; LoadDefaults refills them from the style sheet
    /// after each record.
    /// </summary>
    private bool semiHidden;
    private bool unhideWhenUsed;
    private bool quickFormat;
    private int priority;
    private bool visible;
    internal StyleParagraphReader(RtfReaderState state)
        : base(state)
    {
    }
    internal override void ReadAttribute(ValueBuffer value)
    {
        // In this mode the attribute's content is not read at all.
        if (this.bjog().ebmc() == CompatMode.any)
        {
            this.LoadDefaults();
            return;
        }

        base.ReadAttribute(value);
    }

    internal override void ReadElement(ValueBuffer value)
    {
        string name = value.GetAsString();
        if (name != null)
        {
            // Names are sorted first by length and then by the character at index 4, so only one
            // full string comparison runs; every length checked is at least 10, so index 4 always
            // exists.
            switch (name.Length)
            {
                case 10:
                    switch (name[4])
                    {
                        case 'l':
                            if (name == StringTable.cgza(1247295987))
                            {
                                // Boolean entries take their value from HasNonZeroTail and numeric
                                // ones from ParseInt.
                                semiHidden = value.HasNonZeroTail();
                                return;
                            }

                            break;
                        case 's':
                            if (name == StringTable.cgza(1247296012))
                            {
                                // Entries that go straight to the style sheet change the defaults
                                // LoadDefaults copies, so they reach the pending values only at
                                // the next reset.
                                this.GetStyleSheet().SetMaxPriority(value.ParseInt());
                                return;
                            }

                            break;
                    }

                    break;
                case 17:
                    switch (name[4])
                    {
                        case 's':
                            if (name == StringTable.cgza(1247295958))
                            {
                                this.GetStyleSheet().SetQuickFormat(value.HasNonZeroTail());
                                return;
                            }

                            break;
                        case 'u':
                            if (name == StringTable.cgza(1247295934))
                            {
                                this.GetStyleSheet().SetVisible(value.HasNonZeroTail());
                                return;
                            }

                            break;
                    }

                    break;
                case 14:
                    switch (name[4])
                    {
                        case 'q':
                            if (name == StringTable.cgza(1247295910))
                            {
                                this.GetStyleSheet().SetUnhideWhenUsed(value.HasNonZeroTail());
                                return;
                            }

                            break;
                        case 's':
                            if (name == StringTable.cgza(1247295881))
                            {
                                this.quickFormat = value.HasNonZeroTail();
                                return;
                            }

                            break;
                        case 'u':
                            if (name == StringTable.cgza(1247295868))
                            {
                                this.visible = value.HasNonZeroTail();
                                return;
                            }

                            break;
                    }

                    break;
                case 13:
                    if (name == StringTable.cgza(1247295970))
                    {
                        this.GetStyleSheet().SetSemiHidden(value.HasNonZeroTail());
                        return;
                    }

                    break;
                case 15:
                    if (name == StringTable.cgza(1247295847))
                    {
                        this.GetStyleSheet().SetPriority(value.ParseInt());
                        return;
                    }

                    break;
                case 11:
                    if (name == StringTable.cgza(1247295817))
                    {
                        this.unhideWhenUsed = value.HasNonZeroTail();
                        return;
                    }

                    break;
                case 12:
                    if (name == StringTable.cgza(1247295807))
                    {
                        this.priority = value.ParseInt();
                        return;
                    }

                    break;
            }
        }

        // Null names and names that match none of the cases reach the base handler unchanged; this
        // path is not limited to CompatMode.any.
        base.ReadElement(value);
    }

    internal override void ReadStyleRecord(ValueBuffer value)
    {
        if (this.bjog().ebmc() == CompatMode.any)
        {
            // The record text is trimmed and parsed into a StyleIdentifier; User results are not
            // stored, but the pending values are still reset.
            ZenbeMex.StyleIdentifier identifier = WordEnumConverter.ParseStyleIdentifier(value.GetTextWithoutTerminator().Trim());
            if (identifier != ZenbeMex.StyleIdentifier.User)
            {
                // Values set by elements since the last reset are stored here; for example, a
                // priority element read as 5 before this record gives StyleOptions with priority
                // 5.
                this.GetStyleSheet().StoreStyle(new StyleOptions(identifier, this.semiHidden, this.unhideWhenUsed, this.quickFormat, this.priority, this.visible));
            }

            this.LoadDefaults();
            return;
        }

        base.ReadStyleRecord(value);
    }

    private void LoadDefaults()
    {
        semiHidden = GetStyleSheet().GetSemiHidden();
        unhideWhenUsed = GetStyleSheet().GetUnhideWhenUsed();
        quickFormat = GetStyleSheet().GetQuickFormat();
        priority = GetStyleSheet().GetPriority();
        visible = GetStyleSheet().GetVisible();
    }

    internal override ChildHandler ScopeStyle(ChildContext context)
    {
        if (context.ebmc() == CompatMode.any)
        {
            // Returning this instead of a new handler lets nested scopes write into the same
            // pending fields.
            return this;
        }

        return base.ScopeStyle(context);
    }

    private StyleSheet GetStyleSheet()
    {
        // Resolved on each call from the document behind bjod, not cached.
        return this.bjod.GetDocument().Styles.fixf();
    }
}
