/*
 * Internal list of eleven icon names for PDF comparison annotations.
 */
using System;

namespace GalnoRas.Comparison.Pdf.Contracts.Enum
{
	internal enum ComparisonAnnotationIcon
	{
		Check, Circle, Comment, Cross, Help, Insert, Key, NewParagraph, Note, Paragraph,
		Star
    }
}
