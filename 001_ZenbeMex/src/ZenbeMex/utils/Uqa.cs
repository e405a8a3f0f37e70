/*
 * Counts kna lines in a story that meet per-story-type rules, walking nested blocks depth first. c
 * starts at zero, scans the chain from story.z().g(), and adds the note chains from A() and B()
 * only when forceCountInlineFootnoteAsOneWord is false; that same flag also stops descent into a
 * line's own children. CountInBlock recurses through lines, span content and other hla children,
 * skipping cells whose i() is true, and IsCountedLine decides for each line whether it adds one.
 */
using System;
using ZenbeMex;

namespace ZenbeMex.utils;
internal sealed class Uqa
{
    private readonly bool forceCountInlineFootnoteAsOneWord;
    private readonly Tla story;

    internal Uqa(Tla story, bool forceCountInlineFootnoteAsOneWord)
    {
        this.forceCountInlineFootnoteAsOneWord = forceCountInlineFootnoteAsOneWord;
        this.story = story;
    }

    internal int c()
    {
        int count = 0;

        // count is passed by reference through every helper so all recursion adds into this one
        // total; each call to c starts again from zero.
        this.CountBlocks(this.GetStory().z().g(), ref count);
        if (this.GetForceCountInlineFootnoteAsOneWord() == false)
        {
            this.CountNotes(this.GetStory().A(), ref count);
            this.CountNotes(this.GetStory().B(), ref count);
        }

        return count;
    }

    private void CountNotes(Gla notes, ref int count)
    {
        // A missing note collection, or one whose e() is null, adds nothing.
        if (notes == null || notes.e() == null)
        {
            return;
        }

        this.CountBlocks((hla)notes.e().cla1RIu(), ref count);
    }

    private void CountBlocks(hla first, ref int count)
    {
        for (hla block = first; block != null; block = block.I())
        {
            this.CountInBlock(block, ref count);
        }
    }

    private void CountInBlock(hla block, ref int count)
    {
        for (gla child = block.q(); child != null; child = child.gla1RIu())
        {
            if (child.gla1RIj() == foa.Line)
            {
                kna line = (kna)child;
                if (Uqa.IsCountedLine(line))
                {
                    count += 1;
                }

                if (this.GetForceCountInlineFootnoteAsOneWord() == false)
                {
                    // Lines are themselves hla, so their children are scanned too unless the flag
                    // is set.
                    this.CountInBlock(line, ref count);
                }

                continue;
            }

            if (child.gla1RIj() == foa.Span)
            {
                vpa span = child as vpa;
                if (span != null)
                {
                    // Span content is reached through Qoa1RIPb(false), and each of its children is
                    // scanned as a block.
                    zoa content = span.Qoa1RIPb(false);
                    if (content != null)
                    {
                        for (gla inner = content.cla1RIu(); inner != null; inner = inner.gla1RIu())
                        {
                            this.CountInBlock((hla)inner, ref count);
                        }
                    }
                }

                continue;
            }

            // Cells whose i() is true are skipped together with everything in them.
            if (child.gla1RIj() == foa.Cell && ((jla)child).i())
            {
                continue;
            }

            hla nestedBlock = child as hla;
            if (nestedBlock != null)
            {
                this.CountInBlock(nestedBlock, ref count);
            }
        }
    }

    private static bool IsCountedLine(kna line)
    {
        bool flag = false;

        // Story types other than the four listed leave flag false, so their lines are never
        // counted.
        switch (line.Vka1RIe().Gla1RIp())
        {
            case StoryType.MainText:
                {
                    jla ownerCell = ((gla)line).ca();

                    // Outside a cell a main-text line must first show one of four signs, for
                    // example a run that HasCountedContent accepts, before Vka1RIb() decides.
                    if (ownerCell == null)
                    {
                        if (line.ma().C() != null || line.ha() != null ||
                            Uqa.HasCountedContent(line) || Bpa.k(line.ra().c))
                        {
                            flag = line.Vka1RIb();
                        }
                    }
                    else
                    {
                        flag = line.Vka1RIb();
                    }

                    break;
                }
            case StoryType.Footnotes:
            case StoryType.Endnotes:
            case StoryType.Textbox:
                flag = line.Vka1RIb();
                break;
        }

        return flag;
    }

    private static bool HasCountedContent(kna line)
    {
        Qoa run;

        for (run = line.na(); run != null; run = run.Ga())
        {
            // A run qualifies when it is not a Soa and Bpa.h rejects its c value.
            if (run is Soa == false && Bpa.h(run.c) == false)
            {
                return true;
            }
        }

        return false;
    }

    private bool GetForceCountInlineFootnoteAsOneWord()
    {
        return this.forceCountInlineFootnoteAsOneWord;
    }

    private Tla GetStory()
    {
        return this.story;
    }
}
