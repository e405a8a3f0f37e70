/*
 * Represents a data cell (PTa.Cell, KUa.Data) in a table whose cells are split on '|'. The cell's
 * text can be read as a row of dashes and colons by b(), which sets its alignment. c() then lets
 * any cell take the alignment stored on the cell at the same index ga() in the table's d() list.
 * Cells whose index is not below the table's c() take no part in ETa1RIz and keep their own
 * alignment.
 */
using System;
using ZenbeMex;

namespace ReferencedDLL;

internal sealed class TTa : GTa
{
    /// <summary>
    /// Default alignment, kept when b() finds no colon; ":--" gives Left, "--:" gives Right and
    /// ":-:" gives Center.
    /// </summary>
    private ParagraphAlignment alignment = ParagraphAlignment.Center;

    internal override void ETa1RIz(SUa context)
    {
        XUa table = (XUa)(object)this.q(PTa.Table);
        // A cell at or past the table's c() count is not processed.
        if (this.ga() >= table.c())
        {
            return;
        }

        base.ETa1RIz(context);
    }

    internal override bool ETa1RIn(string line, int position)
    {
        if (!this.o(line, position))
        {
            return false;
        }

        // Fails when V() and W() are both empty, or when only V() is non-empty; in every other
        // case X() is added to s().
        if (this.V().Length == 0 && this.W().Length == 0)
        {
            return false;
        }

        if (this.V().Length != 0 && this.X().Length == 0 && this.W().Length == 0)
        {
            return false;
        }

        this.s().Add(this.X());
        return true;
    }

    internal override bool ETa1RIp(ETa element)
    {
        PTa kind = element.ETa1RIH();
        int value = (int)kind;
        // Only kinds whose numeric value is 1 to 6 inclusive are accepted, and the base check must
        // also pass.
        return value >= 1 && value <= 6 && base.ETa1RIp(element);
    }

    internal bool b()
    {
        // The result turns true only after a '-' is seen, so ":" alone gives false; any other
        // character, or a colon not at either end, returns false. Example ":-:": i=0 sets Left,
        // i=1 sets the result, i=2 turns Left into Center.
        bool result = false;
        string text = this.X().Trim();
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c != '-')
            {
                if (c != ':')
                {
                    return false;
                }

                if (i == 0)
                {
                    this.alignment = ParagraphAlignment.Left;
                    continue;
                }

                if (i == text.Length - 1)
                {
                    // A trailing colon gives Center if a leading colon set Left, and Right
                    // otherwise.
                    this.alignment = ((this.alignment == ParagraphAlignment.Left) ? ParagraphAlignment.Center : ParagraphAlignment.Right);
                    continue;
                }

                return false;
            }

            result = true;
        }

        return result;
    }

    protected override bool ETa1RIG(char character)
    {
        return character == '|';
    }

    protected override string ETa1RIB(string text, int position)
    {
        return string.Empty;
    }

    protected override int ETa1RIfa()
    {
        return 1;
    }

    protected override bool ETa1RIP()
    {
        return true;
    }

    /// <summary>
    /// Scans from start to end inclusive for the first '|' and returns the text from it to end, or
    /// empty if there is none.
    /// </summary>
    protected override string ETa1RID(string text, int start, int end)
    {
        int i = start;
        while (i <= end && !this.ETa1RIG(text[i]))
        {
            i++;
        }

        if (i > end)
        {
            return string.Empty;
        }

        return text.Substring(i, end - i + 1);
    }

    internal override int ETa1RIda()
    {
        // W() adds at most one to the length.
        return this.U().Length + this.V().Length + this.X().Length + Math.Min(this.W().Length, 1);
    }

    internal override PTa ETa1RIH()
    {
        return PTa.Cell;
    }

    internal override KUa ETa1RII()
    {
        return KUa.Data;
    }

    internal ParagraphAlignment c()
    {
        XUa table = (XUa)(object)this.q(PTa.Table);
        // With no table, or an index out of range, the cell's own alignment is used.
        if (table == null || this.ga() >= table.c())
        {
            return this.alignment;
        }

        return ((TTa)(object)table.d()[this.ga()]).alignment;
    }
}
