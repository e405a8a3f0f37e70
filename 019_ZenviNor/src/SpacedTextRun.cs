using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Layout node for a run of text elements with a fixed gap after each element. It builds its
/// children from text through the document and shifts each added element down by its padding. It
/// reports widths that include the gaps, and it can recolor every child. Fetching items recolors
/// the children with the owner's color first.
/// </summary>
internal sealed class SpacedTextRun : LayoutNode2
{
    protected float spacing;

    public SpacedTextRun(float width, Color4 border, float lineSpacing, ElementBuilder builder)
        : base(width, border, builder)
    {
        spacing = lineSpacing;
    }

    public void AddFromSource(string text)
    {
        // Every run goes through the AddElement override below, so each one gets the vertical
        // padding offset.
        foreach (TextRun run in style.Document().CreateTextRuns(text, this))
        {
            AddElement(run);
        }
    }

    public override float GetTotalWidth()
    {
        if (ChildCount() > 0)
        {
            float baseWidth = base.GetTotalWidth();

            // Gaps come only between children: three children with a base width of 30 and a
            // spacing of 2 give 30 + 2 × 2 = 34, and no children give 0.
            return baseWidth + (ChildCount() - 1) * spacing;
        }

        return 0f;
    }

    public override PlacedElement AddElement(PlacedElement element)
    {
        PlacedElement added = base.AddElement(element);
        FloatPoint padding = added.GetPadding();

        // The element is shifted by the Y component of its own padding after the base class has
        // placed it.
        added.OffsetY(padding.GetY());

        return added;
    }

    public override LayoutNode2 Clone6()
    {
        // Only the width, border, spacing, builder, position and owner carry over, and no child
        // elements are added to the clone here.
        SpacedTextRun clone = new SpacedTextRun(width, GetBorder(), spacing, style);

        clone.SetPosition(GetPosition());
        clone.SetOwner(GetOwner());

        return clone;
    }

    protected override float WidthOf(PlacedElement element)
    {
        // The per-element measure is the padding's Y plus one spacing, so an element with a
        // padding Y of 4 and a spacing of 2 measures 6.
        return element.GetPadding()
                .GetY()
               + spacing;
    }

    public void ApplyBrush(ArgbColor3 color)
    {
        System.Collections.IEnumerator enumerator;
        enumerator = GetEnumerator();

        try
        {
            // Every child is cast to TextRun, so a child of any other type throws
            // InvalidCastException.
            while (enumerator.MoveNext())
            {
                ((TextRun)enumerator.Current).SetColor(color);
            }
        }
        finally
        {
            System.IDisposable disposable;
            disposable = enumerator as System.IDisposable;

            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    public override NodeBase5[] GetItems()
    {
        if (GetOwner() != null)
        {
            // An owner with a transparent color leaves the children's colors as they are.
            // Otherwise the owner's color replaces any color set earlier through ApplyBrush, each
            // time the items are fetched.
            if (GetOwner().GetColor() != ArgbColor3.Transparent)
            {
                System.Collections.IEnumerator enumerator;
                enumerator = GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        ((TextRun)enumerator.Current).SetColor(GetOwner()
                                                  .GetColor());
                    }
                }
                finally
                {
                    System.IDisposable disposable;
                    disposable = enumerator as System.IDisposable;

                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        return base.GetItems();
    }
}
