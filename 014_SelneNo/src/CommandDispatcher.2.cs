/*
 * Routes a property name to a handler that reads one value from the shared resources reader and
 * stores it on the EncoderSettings2 supplied at construction. ApplyName first switches on the
 * name's length. Where one length has several candidates, it then switches on one character, and
 * only after that compares against the full string-table entry. Handlers read an offset array
 * (ReadOffsets), a count (ReadCount) or a double (ReadDouble from GetResources), so each value is
 * consumed in step with the name that announced it. A null or unknown name changes nothing.
 */
using System;

internal sealed class CommandDispatcher : ForwardingBase
{
    /// <summary>
    /// Built in the constructor from the same resources object the handlers read from.
    /// </summary>
    private ByteCountCheck byteCountCheck;
    private EncoderSettings2 settings;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandDispatcher"/> class.
    /// </summary>
    /// <param name="components">The document components.</param>
    /// <param name="settings">The settings that receive the read values.</param>
    public CommandDispatcher(IDocumentComponents components, EncoderSettings2 settings) : base(components)
    {
        // Kept without a null check; every handler dereferences it.
        this.settings = settings;
        this.byteCountCheck = new ByteCountCheck(this.GetResources());
    }
    #endregion

    #region Public methods

    public override void ApplyName(string name)
    {
        // A null name is ignored rather than raising an error.
        if (name == null)
        {
            return;
        }

        // The length narrows the candidates before any string comparison. A name that matches no
        // case, or that matches the length and character but not the full string, falls out of the
        // switch with nothing read.
        switch (name.Length)
        {
            // Names of these lengths are accepted but take no action, the same as any unlisted
            // length.
            case 6:
            case 7:
            case 12:
            case 14:
                break;
            case 10:
                // Indexing is in range because the case fixes the length at 10. Likewise, name[3]
                // below needs length 5, and name[8] is the last character of a 9-character name.
                switch (name[0])
                {
                    case 'B':
                        if (name == StringTable.GetString(1523056118))
                        {
                            DispatchIntsOne();
                            return;
                        }

                        break;
                    case 'O':
                        if (name == StringTable.GetString(1523056097))
                        {
                            DispatchIntsTwo();
                            return;
                        }

                        break;
                }

                break;
            case 5:
                switch (name[3])
                {
                    case 'H':
                        if (name == StringTable.GetString(1523056059))
                        {
                            DispatchValueOne();
                            return;
                        }

                        break;
                    case 'V':
                        if (name == StringTable.GetString(1523056047))
                        {
                            DispatchValueTwo();
                            return;
                        }

                        break;
                    case 'r':
                        if (name == StringTable.GetString(1523056019))
                        {
                            DispatchValueThree();
                            return;
                        }

                        break;
                }

                break;
            case 13:
                switch (name[0])
                {
                    case 'L':
                        if (name == StringTable.GetString(1523055727))
                        {
                            DispatchValueEight();
                            return;
                        }

                        break;
                    case 'd':
                        if (name == StringTable.GetString(1523056007))
                        {
                            DispatchValueFour();
                            return;
                        }

                        break;
                    case 'n':
                        if (name == StringTable.GetString(1523055731))
                        {
                            DispatchValueFive();
                            return;
                        }

                        break;
                }

                break;
            case 9:
                // Example: a 9-character name ending in 'd' is compared with only one entry. If it
                // is equal, DispatchFlag reads a count and stores it as a flag.
                switch (name[8])
                {
                    case 'e':
                        if (name == StringTable.GetString(1523055707))
                        {
                            DispatchNameAlpha();
                            return;
                        }

                        break;
                    case 't':
                        if (name == StringTable.GetString(1523055691))
                        {
                            DispatchValueSix();
                            return;
                        }

                        break;
                    case 'H':
                        if (name == StringTable.GetString(1523055675))
                        {
                            DispatchIntsFive();
                            return;
                        }

                        break;
                    case 'V':
                        if (name == StringTable.GetString(1523055659))
                        {
                            DispatchIntsSix();
                            return;
                        }

                        break;
                    case 'd':
                        if (name == StringTable.GetString(1523055643))
                        {
                            DispatchFlag();
                            return;
                        }

                        break;
                }

                break;
            case 11:
                // Lengths 11, 16, 8, 15 and 17 each have one candidate, so no character test comes
                // before the comparison.
                if (name == StringTable.GetString(1523056080))
                {
                    DispatchIntsThree();
                    return;
                }

                break;
            case 16:
                if (name == StringTable.GetString(1523056066))
                {
                    DispatchIntsFour();
                    return;
                }

                break;
            case 8:
                if (name == StringTable.GetString(1523055627))
                {
                    DispatchValueSeven();
                    return;
                }

                break;
            case 15:
                if (name == StringTable.GetString(1523055864))
                {
                    DispatchNameBeta();
                    return;
                }

                break;
            case 17:
                if (name == StringTable.GetString(1523055830))
                {
                    DispatchValueNine();
                    return;
                }

                break;
        }
    }

    public void DispatchIntsOne()
    {
        // A null result from ReadOffsets leaves the existing table untouched; the same rule holds
        // for every Ints handler.
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableA(values);
        }
    }

    public void DispatchIntsTwo()
    {
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableB(values);
        }
    }

    public void DispatchIntsThree()
    {
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableC(values);
        }
    }

    public void DispatchIntsFour()
    {
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableD(values);
        }
    }

    public void DispatchValueOne()
    {
        // The count from ReadCount is stored unchanged, with no range check; the other Value
        // handlers work the same way.
        settings.SetRows(this.ReadCount());
    }

    public void DispatchValueTwo()
    {
        settings.SetColumns(this.ReadCount());
    }

    public void DispatchValueThree()
    {
        settings.SetMinimumValue(this.ReadCount());
    }

    public void DispatchValueFour()
    {
        settings.SetLimit(this.ReadCount());
    }

    public void DispatchValueFive()
    {
        settings.SetMargin(this.ReadCount());
    }

    public void DispatchNameAlpha()
    {
        // Reads a double from the resources reader instead of a count, as DispatchNameBeta also
        // does.
        settings.SetScale(this.GetResources().ReadDouble());
    }

    public void DispatchValueSix()
    {
        settings.SetDepth(this.ReadCount());
    }

    public void DispatchValueSeven()
    {
        settings.SetStep(this.ReadCount());
    }

    public void DispatchIntsFive()
    {
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableE(values);
        }
    }

    public void DispatchIntsSix()
    {
        int[] values = this.ReadOffsets();
        if (values != null)
        {
            settings.SetTableF(values);
        }
    }

    public void DispatchFlag()
    {
        // For a numeric count, Convert.ToBoolean maps any nonzero value, for example 2, to true
        // and maps 0 to false.
        settings.SetEnabled(Convert.ToBoolean(this.ReadCount()));
    }

    public void DispatchValueEight()
    {
        settings.SetThreshold(this.ReadCount());
    }

    public void DispatchNameBeta()
    {
        settings.SetRatio(this.GetResources().ReadDouble());
    }

    public void DispatchValueNine()
    {
        settings.SetOffset(this.ReadCount());
    }
    #endregion
}
