/*
 * PriorityRegistry keeps, for each key returned by cemy(), the item that wins a priority contest.
 * A new item replaces the stored one when its priority is higher, or on a tie when index.cxbg
 * finds the stored index. Export then writes each kept item with its recorded value and marks
 * those registered in state 2. PairFilter holds a required second part and an optional first part.
 * Its zip emits either the second part alone or the first part wrapped in a CurveFactory followed
 * by the second.
 */
using System;

internal sealed class PriorityRegistry
{
    private readonly LookupTable2<ilm> entries;

    internal PriorityRegistry ()
    {
        entries = new LookupTable2<ilm> ();
    }

    internal void Register ( PropertyBag5 listDefinition, kcr state, mne index )
    {
        foreach (PropertyItem2 item in listDefinition)
        {
            // A key seen for the first time always takes the item, whatever its priority.
            ilm controller = entries[item.cemy ()];

            bool isDefinitedState;

            if (controller == null)
            {
                controller = new ilm ();
                this.entries.cpse ( item.cemy (), controller );
                isDefinitedState = true;
            }
            else
            {
                int fromState = GetPriority ( controller.cacr, controller.cacq.dosy () );
                // Example: a stored item in state 0 with dosy false scores 30. A new item in state
                // 2 with dosy true scores 60 and replaces it, while a new item in state 2 with
                // dosy false scores 10 and is skipped.
                int toState = GetPriority ( state, item.dosy () );

                if (toState > fromState)
                {
                    isDefinitedState = true;
                }
                else if (toState == fromState)
                {
                    // On a tie, the new item wins only when cxbg on the new index returns 0 or
                    // more for the stored index.
                    isDefinitedState = index.cxbg ( controller.cacs ) >= 0;
                }
                else
                {
                    isDefinitedState = false;
                }
            }

            if (!isDefinitedState)
            {
                continue;
            }

            controller.cacq = item;
            controller.cacr = state;
            controller.cacs = index;
            // On every win, cact is refreshed from this listDefinition along with the item, state
            // and index.
            controller.cact = listDefinition.fbej ( item.cemy () );
        }
    }

    internal void Clear ()
    {
        this.entries.cpsf ();
    }

    internal void Export ( RuleSink document )
    {
        foreach (var controller in this.entries.cpsw ())
        {
            document.afsm ( controller.cacq );

            string controlName = controller.cacq.cemy ();

            document.afsj ( controlName, controller.cact );

            if (controller.cacr == (kcr)2)
            {
                document.afsk ( controlName );
            }
        }
    }

    private static int GetPriority ( kcr state, bool hasSelectedItemPropertyValue )
    {
        int stateToValueMap;

        switch (state)
        {
            case (kcr)0:
                // Any item with dosy true scores at least 40, which is above every item without it
                // (at most 30); the state only orders items within each of these groups.
                stateToValueMap = hasSelectedItemPropertyValue ? 40 : 30;
                break;
            case (kcr)1:
                stateToValueMap = hasSelectedItemPropertyValue ? 50 : 20;
                break;
            case (kcr)2:
                stateToValueMap = hasSelectedItemPropertyValue ? 60 : 10;
                break;
            default:
                // Unknown states score 0, which ranks them below every known state.
                return 0;
        }

        return stateToValueMap;
    }
}

internal sealed class PairFilter : NodeBase2
{
    private readonly ContentPart first;
    private readonly ContentPart second;

    public PairFilter(ContentPart second) : this(null, second)
    {
    }

    public PairFilter(ContentPart first, ContentPart second)
    {
        if (second == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077928661));
        }

        this.first = first;
        this.second = second;
    }

    public static PairFilter FromObject (object obj)
    {
        if (obj == null)
        {
            return null;
        }

        PairFilter filter = obj as PairFilter;
        if (filter != null)
        {
            return filter;
        }

        // The single-argument constructor is used, so the converted object becomes the second part
        // and first stays null.
        return new PairFilter(ArgumentList.FromObject(obj));
    }

    public static PairFilter FromSource(SourceStream source, bool isExplicit)
    {
        return new PairFilter(ArgumentList.FromStream(source, isExplicit));
    }

    public static PairFilter FromSourceDirect(SourceStream source, bool isExplicit)
    {
        return new PairFilter(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public ContentPart GetFirst()
    {
        return first;
    }

    public ContentPart GetSecond()
    {
        return second;
    }

    public override AsnObject zip()
    {
        if (first == null)
        {
            return new ValueCollection2(second);
        }

        // The first part is wrapped in CurveFactory(true, 0, …) and placed ahead of the second;
        // without a first part, only the second is emitted.
        return new ValueCollection2(new CurveFactory(true, 0, first), second);
    }
}
