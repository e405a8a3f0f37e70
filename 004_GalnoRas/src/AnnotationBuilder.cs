/*
 * Turns aligned comparison changes into PDF annotations on the page given by the comparison
 * state's end offset. AddChangeAnnotations gets each annotation from CreateAnnotation.
 * CreateAnnotation instantiates the annotation class by reflection, fills its text with
 * FillContents and then colours it with ApplyColor from the compare options. When a change has a
 * parent and its annotation is a text annotation, the parent also gets an annotation. An identical
 * parent annotation already on the page is reused, and the child is linked to it as a reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Comparison.Options;

internal sealed class AnnotationBuilder
{
    private readonly ComparisonState comparisonState;

    /// <summary>
    /// Maps comparison annotation types to class names under DraneZo.Annotations. A type with no
    /// entry produces no annotation, so only Text and Popup can be created.
    /// </summary>
    private readonly Dictionary<GalnoRas.Comparison.Pdf.Contracts.Enum.ComparisonAnnotationType, string> annotationTypeNames = new Dictionary<GalnoRas.Comparison.Pdf.Contracts.Enum.ComparisonAnnotationType, string>
            {
                { GalnoRas.Comparison.Pdf.Contracts.Enum.ComparisonAnnotationType.Text, "TextAnnotation" },
                { GalnoRas.Comparison.Pdf.Contracts.Enum.ComparisonAnnotationType.Popup, "PopupAnnotation" }
            };

    internal AnnotationBuilder(ComparisonState compareProvider)
    {
        this.comparisonState = compareProvider;
    }

    /// <summary>
    /// Changes that are not AlignedItem, or whose change type is None, add nothing. The y value is
    /// the top edge of the rectangle and is reused for the parent's annotation, so both cover the
    /// same vertical band.
    /// </summary>
    internal void AddChangeAnnotations(ChangeElement change, double y)
    {
        AlignedItem cpi = change as AlignedItem;

        if (cpi != null && cpi.GetChangeType() != ChangeType.None)
        {
            Annotation primaryAnnotation = this.CreateAnnotation(cpi, y, comparisonState.GetEndOffset());

            if (primaryAnnotation != null)
            {
                comparisonState.GetPdfDocument().Pages[comparisonState.GetEndOffset()].Annotations.Add(primaryAnnotation);
            }

            if (cpi.Parent() != null)
            {
                TextAnnotation primaryTextAnnotation = primaryAnnotation as TextAnnotation;

                if (primaryTextAnnotation != null)
                {
                    var secondaryAnnotation = this.CreateAnnotation(cpi.Parent(), y, comparisonState.GetEndOffset());

                    if (secondaryAnnotation != null)
                    {
                        // Children of one parent each build an identical parent annotation.
                        // Looking it up by contents and rectangle first keeps a single parent
                        // annotation on the page that every child replies to, rather than one copy
                        // per child.
                        var inReplay = FindAnnotation(secondaryAnnotation, comparisonState.GetPdfDocument().Pages[comparisonState.GetEndOffset()].Annotations);

                        if (inReplay != null)
                        {
                            primaryTextAnnotation.InReplyTo = inReplay;
                        }
                        else
                        {
                            comparisonState.GetPdfDocument().Pages[comparisonState.GetEndOffset()].Annotations.Add(secondaryAnnotation);

                            primaryTextAnnotation.InReplyTo = secondaryAnnotation;
                        }
                    }
                }
            }
        }
    }

    private Annotation CreateAnnotation(AlignedItem cpi, double y, int page)
    {
        // The rectangle runs from y minus the bounds height up to y. For left 50, width 100,
        // height 12 and y 700 it is (50, 688, 150, 700).
        var rect = new DraneZo.Rectangle(
            cpi.GetBounds().GetLeft(),
            y - cpi.GetBounds().GetHeight(),
            cpi.GetBounds().GetLeft() + cpi.GetBounds().GetWidth(),
            y,
            true);

        // The change's annotation type is matched to an AnnotationType value by name only. With no
        // same-named value, the method returns null.
        foreach (var annotationType in Enum.GetValues(typeof(AnnotationType)))
        {
            if (annotationType.ToString() == cpi.AnnotationType().ToString())
            {
                if (this.annotationTypeNames.ContainsKey(cpi.AnnotationType()))
                {
                    // Finds the annotation class by full name and its (Page, Rectangle)
                    // constructor. If there is no such constructor, the method ends up returning
                    // null.
                    ConstructorInfo constructor = Assembly.GetAssembly(typeof(Annotation))
                        .GetType("DraneZo.Annotations." + this.annotationTypeNames[cpi.AnnotationType()])
                        .GetConstructor(new Type[] { typeof(Page), typeof(Rectangle) });

                    if (constructor != null)
                    {
                        Annotation annotation = constructor.Invoke(new object[] { this.comparisonState.GetPdfDocument().Pages[page], rect }) as Annotation;

                        if (annotation != null)
                        {
                            annotation.Name = cpi.GetCaption();

                            if (annotation is TextAnnotation)
                            {
                                ((TextAnnotation)annotation).Title = annotation.Name;
                            }


                            // Contents are filled before the colour is set. ApplyColor therefore
                            // overrides any colour ApplyFormat chose for deleted, inserted or
                            // style-changed items.
                            this.FillContents(annotation, cpi);

                            return this.ApplyColor(annotation, cpi);
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Appends to the existing Contents one run at a time. A change with a parent tags runs [Del]
    /// or [Ins] by its own type, passes modified runs to AppendItemText and adds nothing for other
    /// types. For example, a deleted child with runs 'ab' and 'cd' adds '[Del]ab[Del]cd'. A change
    /// without a parent gets the plain run text.
    /// </summary>
    private void FillContents(Annotation annotation, AlignedItem change)
    {
        TextAnnotation textAnnotation = annotation as TextAnnotation;

        if (textAnnotation != null)
        {
            if (change.GetFormatting() != null)
            {
                ApplyFormat(textAnnotation, change.GetFormatting() as IAnnotationFormat);
            }
        }

        if (change.Runs() != null)
        {
            foreach (IRecordSet item in change.Runs())
            {
                if (change.Parent() != null)
                {
                    if (ChangeType.Deleted == change.GetChangeType())
                    {
                        annotation.Contents = annotation.Contents + "[Del]" + item.GetText();
                    }
                    else if (ChangeType.Inserted == change.GetChangeType())
                    {
                        annotation.Contents = annotation.Contents + "[Ins]" + item.GetText();
                    }
                    else if (ChangeType.Modified == change.GetChangeType())
                    {
                        AppendItemText(annotation, item);
                    }
                }
                else
                {
                    annotation.Contents = annotation.Contents + item.GetText();
                }
            }
        }
    }

    /// <summary>
    /// Uses the TextIcon whose name equals the format's icon name and copies the format colour. If
    /// no name matches, neither icon nor colour changes.
    /// </summary>
    private static void ApplyFormat(TextAnnotation annotation, IAnnotationFormat textChange)
    {
        foreach (var textIcon in Enum.GetValues(typeof(TextIcon)))
        {
            if (textIcon.ToString() == textChange.AnnotationIcon.ToString())
            {
                annotation.Icon = (TextIcon)textIcon;
                annotation.Color = textChange.Color;

                return;
            }
        }
    }

    /// <summary>
    /// Wraps each run by the run's own change type. Deleted text goes in symbols 0 and 1, and
    /// inserted text in 2 and 3; for example, an inserted run 'x' adds '(x)' with the defaults.
    /// Modified runs are expanded row by row, and others are appended as they are.
    /// </summary>
    private void AppendItemText(Annotation annotation, IRecordSet textItem)
    {
        string[] symbols = new string[] { "[", "]", "(", ")" };
        ApplySeparators(this.comparisonState.GetCompareOptions(), symbols);

        switch (textItem.GetChangeType())
        {
            case ChangeType.Deleted:
                annotation.Contents = annotation.Contents + symbols[0] + textItem.GetText() + symbols[1];
                break;
            case ChangeType.Inserted:
                annotation.Contents = annotation.Contents + symbols[2] + textItem.GetText() + symbols[3];
                break;
            case ChangeType.Modified:
                foreach (StyleChangeBase item in textItem.Rows())
                {
                    AppendStyleChange(annotation, item, symbols);
                }
                break;
            default:
                annotation.Contents = annotation.Contents + textItem.GetText();
                break;
        }
    }

    /// <summary>
    /// A default is replaced only when the configured separator is not the empty string. An empty
    /// separator keeps the bracket or parenthesis default.
    /// </summary>
    private static void ApplySeparators(CompareOptions changesOptions, IList<string> symbols)
    {
        if (changesOptions.DeletedItemStyle.StartStringSeparator != "")
        {
            symbols[0] = changesOptions.DeletedItemStyle.StartStringSeparator;
        }

        if (changesOptions.DeletedItemStyle.EndStringSeparator != "")
        {
            symbols[1] = changesOptions.DeletedItemStyle.EndStringSeparator;
        }

        if (changesOptions.InsertedItemStyle.StartStringSeparator != "")
        {
            symbols[2] = changesOptions.InsertedItemStyle.StartStringSeparator;
        }

        if (changesOptions.InsertedItemStyle.EndStringSeparator != "")
        {
            symbols[3] = changesOptions.InsertedItemStyle.EndStringSeparator;
        }
    }

    /// <summary>
    /// Rows use the same separator slots as whole runs, so an inserted row captioned 'Bold' adds
    /// '(Bold)' with the defaults. Other rows add only their caption.
    /// </summary>
    private static void AppendStyleChange(Annotation annotation, StyleChangeBase itemChange, IList<string> symbols)
    {
        switch (itemChange.GetChangeType())
        {
            case ChangeType.Inserted:
                annotation.Contents = annotation.Contents + symbols[2] + itemChange.Caption() + symbols[3];
                break;
            case ChangeType.Deleted:
                annotation.Contents = annotation.Contents + symbols[0] + itemChange.Caption() + symbols[1];
                break;
            default:
                annotation.Contents = annotation.Contents + itemChange.Caption();
                break;
        }
    }

    /// <summary>
    /// Deleted and inserted take precedence over style changes. A change that has neither type and
    /// no style changes keeps the colour it already had.
    /// </summary>
    private Annotation ApplyColor(Annotation annotation, ChangeElement change)
    {
        if (change.GetChangeType().Equals(ChangeType.Deleted))
        {
            annotation.Color = Color.FromRgb(this.comparisonState.GetCompareOptions().DeletedItemStyle.FontColor);

            return annotation;
        }
        else if (change.GetChangeType().Equals(ChangeType.Inserted))
        {
            annotation.Color = Color.FromRgb(this.comparisonState.GetCompareOptions().InsertedItemStyle.FontColor);

            return annotation;
        }
        else if (change.GetStyleChanges().Length > 0)
        {
            annotation.Color = Color.FromRgb(this.comparisonState.GetCompareOptions().ChangedItemStyle.FontColor);

            return annotation;
        }

        return annotation;
    }

    /// <summary>
    /// Returns the first annotation whose contents are equal as strings and whose rectangle matches
    /// by RectanglesEqual, or null if none does.
    /// </summary>
    private static Annotation FindAnnotation(Annotation neededAnnotation, AnnotationCollection allAnnotations)
    {
        foreach (Annotation annotation in allAnnotations)
        {
            if (annotation.Contents == neededAnnotation.Contents)
            {
                if (RectanglesEqual(annotation.Rect, neededAnnotation.Rect))
                {
                    return annotation;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Each coordinate is truncated to int before comparing, so 10.2 and 10.9 match while 9.9 and
    /// 10.1 do not.
    /// </summary>
    private static bool RectanglesEqual(Rectangle lr, Rectangle rr)
    {
        if ((int)lr.LLX == (int)rr.LLX &&
            (int)lr.LLY == (int)rr.LLY &&
            (int)lr.URX == (int)rr.URX &&
            (int)lr.URY == (int)rr.URY)
        {
            return true;
        }

        return false;
    }
}
