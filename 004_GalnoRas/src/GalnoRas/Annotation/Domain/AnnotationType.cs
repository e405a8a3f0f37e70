/*
 * Byte-backed, serializable list of annotation kinds. Members take implicit values from 0 upward,
 * so Text is 0 and Checkbox is 19, and inserting or reordering members would shift the stored
 * numbers.
 */
using System;

namespace GalnoRas.Annotation.Domain
{
    [Serializable]
    internal enum AnnotationType : byte
    {
        Text,
        Area,
        Point,
        TextStrikeout,
#pragma warning disable 0612
        /// <summary>
        /// Compiler warning 0612, use of an obsolete member, is suppressed around this member and
        /// TextField.
        /// </summary>
        Polyline,
        TextField,
#pragma warning restore 0612
        Watermark,
        TextReplacement,
        Arrow,
        TextRedaction,
        ResourcesRedaction,
        TextUnderline,
        Distance,
        Ellipse,
        Link,
        TextSquiggly,
        SearchText,
        Button,
        Dropdown,
        Checkbox,
    }
}
