/*
 * Static lookup tables that map annotation options to diagram values: pen styles to integer codes,
 * horizontal alignments to HorzAlignValue, and annotation types to shape names. All tables are
 * built once when the type is first used and are shared by every caller.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Options;

internal sealed class AnnotationMappings
{
    public static readonly DateTime FileTimeEpoch = new DateTime(1601, 1, 1);

    public static readonly DateTime MaxDate = new DateTime(3001, 1, 1);

    /// <summary>
    /// Being static readonly only fixes the reference; the dictionary is shared and mutable, so any
    /// change is seen by all callers.
    /// </summary>
    public static readonly Dictionary<PenStyle, int> PenStyleCodes = BuildPenStyleCodes();

    /// <summary>
    /// Lists seven shape names, with capacity set to match.
    /// </summary>
    public static readonly List<string> AnnotationTypeNames = new List<string>(7) { "AnnotationDotAndArrow", "AnnotationRectangle", "AnnotationEllipse", "AnnotationPoint", "AnnotationPolyline", "AnnotationSingleArrowhead", "AnnotationLink" };

    public static readonly Dictionary<HorizontalAlignment, HorzAlignValue> HorizontalAlignmentValues = new Dictionary<HorizontalAlignment, HorzAlignValue>
    {
        {
            HorizontalAlignment.Left,
            HorzAlignValue.Left
        },
        {
            HorizontalAlignment.Center,
            HorzAlignValue.Center
        },
        {
            HorizontalAlignment.Right,
            HorzAlignValue.Right
        }
    };

    /// <summary>
    /// Several types share one shape name; Area, TextField, Watermark and ResourcesRedaction all
    /// map to "AnnotationRectangle". A reverse lookup from name to type is therefore not unique.
    /// </summary>
    public static readonly Dictionary<AnnotationType, string> AnnotationTypeShapeNames = new Dictionary<AnnotationType, string>
    {
        {
            AnnotationType.Arrow,
            "AnnotationDotAndArrow"
        },
        {
            AnnotationType.Area,
            "AnnotationRectangle"
        },
        {
            AnnotationType.Point,
            "AnnotationPoint"
        },
        {
            AnnotationType.TextField,
            "AnnotationRectangle"
        },
        {
            AnnotationType.Watermark,
            "AnnotationRectangle"
        },
        {
            AnnotationType.ResourcesRedaction,
            "AnnotationRectangle"
        },
        {
            AnnotationType.Polyline,
            "AnnotationPolyline"
        },
        {
            AnnotationType.Distance,
            "AnnotationSingleArrowhead"
        },
        {
            AnnotationType.Ellipse,
            "AnnotationEllipse"
        },
        {
            AnnotationType.Link,
            "AnnotationEllipse"
        }
    };

    /// <summary>
    /// Each call returns a new dictionary. The codes do not follow enum order; for example, Dot
    /// gives 3 and DashDot gives 4. A style not listed here makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<PenStyle, int> BuildPenStyleCodes()
    {
        return new Dictionary<PenStyle, int>
        {
            [PenStyle.Solid] = 1,
            [PenStyle.Dash] = 2,
            [PenStyle.DashDot] = 4,
            [PenStyle.Dot] = 3,
            [PenStyle.LongDash] = 16,
            [PenStyle.DashDotDot] = 5
        };
    }
}
