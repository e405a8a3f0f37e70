/*
 * Scans the expressions of each entry in a RangeGroup through StatusRegister. Operands whose flag
 * byte has bit 6 or 7 set are handed to an Encoder, and the ranges collected under the root Node
 * are then written back to the group. The constructor sizes the encoder with row and column limits
 * chosen by sw.oph().apos(). WriteStack drives the work. Every Process override returns false and
 * either passes the register to the encoder or advances it with btxu.
 */
using System;

internal sealed partial class OpcodeEmitter : StatusReaderBase
{
    private readonly int sheetIndex;
    private readonly CellRange6[] sharedRanges;
    private readonly Node root;
    private readonly Encoder encoder;
    private bool useTables;

    internal OpcodeEmitter(BinaryReader2 sheet, Worksheet3 sw, CellRange6 address, bool needFormat, CellRange6[] sharedFormulaRange)
        : base(sheet)
    {
        sheetIndex = sw.workbook.bcwl().bzou(sw.workbook.bcwr(), sw.orp());
        sharedRanges = sharedFormulaRange;
        root = new Node(4);
        if (sw.oph().apos())
        {
            encoder = new Encoder(address, needFormat, root, 1048575, 16383);
        }
        else
        {
            encoder = new Encoder(address, needFormat, root, 65535, 255);
        }
    }

    internal void SetUseTables(bool b)
    {
        useTables = b;
    }

    internal void WriteStack(RangeGroup a)
    {
        // Shared ranges reach the encoder only when SetUseTables(true) was called before this;
        // otherwise null is passed.
        encoder.aqum(a, useTables ? sharedRanges : null);
        // Entries are visited from last to first. The first eight kinds have no expression
        // scanned, and the text tests scan only arqo(). Every other kind scans arqm(), and Between
        // and NotBetween also scan arqo().
        for (int num = a.EntryCount() - 1; num > -1; num--)
        {
            switch (a[num].arpu)
            {
                case CellKind7.ColorScale:
                case CellKind7.DataBar:
                case CellKind7.IconSet:
                case CellKind7.Top10:
                case CellKind7.AboveAverage:
                case CellKind7.UniqueValues:
                case CellKind7.DuplicateValues:
                case CellKind7.TimePeriod:
                    break;
                case CellKind7.ContainsText:
                case CellKind7.NotContainsText:
                case CellKind7.BeginsWith:
                case CellKind7.EndsWith:
                {
                    if (a[num].arqo() != null)
                    {
                        base.StatusRegister.rqh(a[num].arqo(), 0, -1);
                        base.StatusRegister.btxj(this);
                    }
                    break;
                }
                default:
                {
                    if (a[num].arqm() != null)
                    {
                        base.StatusRegister.rqh(a[num].arqm(), 0, -1);
                        base.StatusRegister.btxj(this);
                    }
                    if (a[num].arpt == ArgumentKind.Between || a[num].arpt == ArgumentKind.NotBetween)
                    {
                        if (a[num].arqo() != null)
                        {
                            base.StatusRegister.rqh(a[num].arqo(), 0, -1);
                            base.StatusRegister.btxj(this);
                        }
                    }
                    break;
                }
            }
        }
        // When root has no children, the group is left untouched.
        if (root.childCount <= 0)
        {
            return;
        }
        // An empty root removes this group from its owner, matching by reference and removing only
        // the last matching slot. Otherwise spans is reset with ResetCapacity(-1) and given all of
        // root's entries.
        if (root.Size() < 1)
        {
            for (int num2 = a.owner.Count - 1; num2 > -1; num2--)
            {
                if (object.ReferenceEquals(a.owner[num2], a))
                {
                    a.owner.RemoveAt(num2);
                    break;
                }
            }
        }
        else
        {
            a.spans.ResetCapacity(-1);
            a.spans.AddAll(root);
        }
        // Children are written even when the group was just removed from its owner.
        for (int i = 0; i < root.childCount; i++)
        {
            WriteNode(a, root.children[i]);
        }
    }

    public override bool ProcessRegisterOp()
    {
        // With tables enabled, bits 6 and 7 of rqn() (mask 0xC0) decide whether the operand goes
        // to the encoder; when neither is set, btxu moves on by rqi(). Without tables, lwr()
        // handles the operand.
        if (useTables)
        {
            base.StatusRegister.btxu(1);
            if ((base.StatusRegister.rqn() & 0xC0) != 0)
            {
                encoder.aqum(base.StatusRegister);
            }
            else
            {
                base.StatusRegister.btxu(base.StatusRegister.rqi());
            }
        }
        else
        {
            base.StatusRegister.lwr();
        }
        return false;
    }

    public override bool ProcessImmediateOp()
    {
        if (useTables)
        {
            base.StatusRegister.btxu(1);
            // This works like ProcessRegisterOp but tests rqo() and rqp(), and either one having
            // bit 6 or 7 set is enough to call aqun.
            if ((base.StatusRegister.rqo() & 0xC0) != 0 || (base.StatusRegister.rqp() & 0xC0) != 0)
            {
                encoder.aqun(base.StatusRegister);
            }
            else
            {
                base.StatusRegister.btxu(base.StatusRegister.rqj());
            }
        }
        else
        {
            base.StatusRegister.lws();
        }
        return false;
    }

    public override bool ProcessSwapOp()
    {
        base.StatusRegister.btxu(3);
        // Both conditions are needed. A flag bit must be set in rqn(), and sheetIndex must equal
        // the 16-bit value just before position btxr() in btxz(); for example, if btxr() is 10,
        // bytes 8 and 9 are read.
        if ((base.StatusRegister.rqn() & 0xC0) != 0 && sheetIndex == BitConverter.ToUInt16(base.StatusRegister.btxz(), base.StatusRegister.btxr() - 2))
        {
            encoder.aqum(base.StatusRegister);
        }
        else
        {
            base.StatusRegister.btxu(base.StatusRegister.rqi());
        }
        return false;
    }

    public override bool ProcessLoadOp()
    {
        base.StatusRegister.btxu(3);
        // This follows ProcessSwapOp, but the flag test is spread over rqo() and rqp().
        if (((base.StatusRegister.rqo() & 0xC0) != 0 || (base.StatusRegister.rqp() & 0xC0) != 0) && sheetIndex == BitConverter.ToUInt16(base.StatusRegister.btxz(), base.StatusRegister.btxr() - 2))
        {
            encoder.aqun(base.StatusRegister);
        }
        else
        {
            base.StatusRegister.btxu(base.StatusRegister.rqj());
        }
        return false;
    }

    private static void WriteNode(RangeGroup a, Node b)
    {
        // Nodes are written depth-first, parent before children. Each node holding entries has
        // them copied into a new SequenceMatcher, which is passed to CloneWithOffset on the owner
        // entry at index a.owner.btls().
        if (b.Size() > 0)
        {
            SequenceMatcher matcher = new SequenceMatcher(b.Size());
            matcher.AddAll(b);
            a.owner[a.owner.btls()].CloneWithOffset(a, matcher, null, a.owner.btlr);
        }
        if (b.childCount <= 0)
        {
            return;
        }
        for (int i = 0; i < b.childCount; i++)
        {
            WriteNode(a, b.children[i]);
        }
    }
}
