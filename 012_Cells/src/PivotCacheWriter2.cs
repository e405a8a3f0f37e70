/*
 * Writes markup through a MarkupWriter for the workbook, unless the cancellation checker reports
 * true first. WriteContent opens the outer elements and writes two context values. It then passes
 * each item of the worksheets' bcye map that is not a Blob, not a summary and not of one excluded
 * name to WriteProperty. WriteProperty emits one element per item, giving it a sequence number,
 * its name, an optional value and a type-dependent name with text.
 */
using System;
using System.Diagnostics;

internal sealed class PivotCacheWriter2:WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
    private Workbook workbook;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
    private BuildContext context;

    internal PivotCacheWriter2(BuildContext view)
    {
        this.workbook = view.bbar;
        this.context = view;
    }

    internal override void WriteContent(MarkupWriter gen)
    {
        if (workbook.CancellationChecker.zne())
        {
            return;
        }

        gen.thk(true);
		gen.thj(true);
		gen.thj(StringPool.Lookup(-188008524));
        gen.thg(StringPool.Lookup(-187696177), null, context.bbck.nvo());
        gen.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-188021697), null, context.bbck.nvn());

        CellMap _Validation = workbook.GetWorksheets().bcye();
        // Numbers start at 2 and rise only for items that are written, so skipped items leave no
        // gaps.
        int length = 2;

        for (int i = 0; i < _Validation.Count; ++i)
        {
            NoteItem _Condition = _Validation.bvss(i);

            // The name comparison ignores case.
            if (_Condition.GetItemType() != ItemKind5.Blob && 
                !StringHelpers.EqualsIgnoreCase(_Condition.GetName(), StringPool.Lookup(-188021013)) && 
                !_Condition.IsSummary())
            {
                this.WriteProperty(gen, _Condition, length++);
            }
        }

        // The closing calls run in the reverse order of the opening ones.
        gen.thh();
		gen.thj();
		gen.thk();
    }

    /// <summary>
    /// The sequence number is written through ColorCodec.agrl, not as plain digits.
    /// </summary>
    [Toggle(true)]
	private void WriteProperty(MarkupWriter outputter, NoteItem condition, int sequence)
    {
        outputter.thj(StringPool.Lookup(-187927648));
		outputter.thh(StringPool.Lookup(-188021049), StringPool.Lookup(-188021045));
		outputter.thh(StringPool.Lookup(-188021058), ColorCodec.agrl(sequence));

        // The writer's thp state is saved and set false only while the name is written, then
        // restored.
        bool defaultansi = outputter.thp();
		outputter.thk(false);
		outputter.thg(null, StringPool.Lookup(-187747854), null, condition.GetName(), true);
		outputter.thk(defaultansi);

        if (condition.HasValue())
        {
            outputter.thh(StringPool.Lookup(-188021120), condition.FindValue());
        }

        // Kinds not handled below keep this default name, and any kind outside the switch leaves
        // value null.
        string operatorName = StringPool.Lookup(-188021101);
        string value = null;

        switch (condition.GetItemType())
        {
            case ItemKind5.Boolean:
                operatorName = StringPool.Lookup(-187747924);

                if (condition.GetBoolean())
                {
                    value = StringPool.Lookup(-187809282);
                }
                else
                {
                    value = StringPool.Lookup(-187809341);
                }

                break;

            case ItemKind5.DateTime:
                operatorName = StringPool.Lookup(-188016282);

				// The pooled format string and InvariantCulture make the date text independent of
				// the machine's culture.
				value = ((DateTime)condition.GetValue()).ToString(StringPool.Lookup(-187800757), System.Globalization.CultureInfo.InvariantCulture);
                break;

            case ItemKind5.Double:
                operatorName = StringPool.Lookup(-188016265);
                value = condition.ToString();
                break;

            case ItemKind5.Number:

				// Only values from int.MinValue up to below int.MaxValue get the narrower type name;
				// others keep the default name set before the switch.
				if (condition.GetInt64() < int.MaxValue && condition.GetInt64() >= int.MinValue)
				{
					operatorName = StringPool.Lookup(-188016258);
				}

                value = condition.ToString();
                break;

            case ItemKind5.String:
                value = condition.ToString();
                break;
        }

        // The element name is a fixed pooled prefix joined to the chosen type name.
        outputter.thj(StringPool.Lookup(-188016319) + operatorName);
		outputter.thh(value);
		outputter.thh();
		outputter.thh();
    }
}
