/*
 * Maps each supported document type to the annotation types allowed on it, using one static table
 * built when the class is first used. GetAnnotationTypes is the only lookup: it returns the
 * table's list for a registered type and throws for any other. Html and Email share the same five
 * text-markup types, and Images gets fourteen types. Pdf alone adds Dropdown, Checkbox, Button and
 * SearchText, for twenty-one, and Cells, Diagram, Slides and Words get seventeen each.
 */
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Options;
using System;
using System.Collections.Generic;

/// <summary>
/// Nothing in the class adds or removes table entries after initialization, so the registered
/// document types are fixed at the eight in the initializer.
/// </summary>
internal static class AnnotationTypeRegistry
{
	// Static initialization
	private static readonly Dictionary<DocumentType, List<AnnotationType>> allowedTypes = new Dictionary<DocumentType, List<AnnotationType>>()
	{
		{ DocumentType.Pdf, new List<AnnotationType>() {AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Dropdown, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Link, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark, AnnotationType.TextSquiggly, AnnotationType.Checkbox, AnnotationType.Button, AnnotationType.SearchText } },
		{ DocumentType.Cells, new List<AnnotationType>() { AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark, AnnotationType.Link, AnnotationType.TextSquiggly } },
		{ DocumentType.Diagram, new List<AnnotationType>() { AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark, AnnotationType.Link, AnnotationType.TextSquiggly} },
		{ DocumentType.Html, new List<AnnotationType>() {AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline} },
		{ DocumentType.Email, new List<AnnotationType>() {AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline} },
		{ DocumentType.Images, new List<AnnotationType>() {AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark} },
		{ DocumentType.Slides, new List<AnnotationType>() {AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Link, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark, AnnotationType.TextSquiggly} },
		{ DocumentType.Words, new List<AnnotationType>() {AnnotationType.Area, AnnotationType.Arrow, AnnotationType.Distance, AnnotationType.Ellipse, AnnotationType.Image, AnnotationType.Link, AnnotationType.Point, AnnotationType.Polyline, AnnotationType.ResourcesRedaction, AnnotationType.TextField, AnnotationType.TextHighlight, AnnotationType.TextRedaction, AnnotationType.TextReplacement, AnnotationType.TextStrikeout, AnnotationType.TextUnderline, AnnotationType.Watermark, AnnotationType.TextSquiggly} },
	};


	// Methods
	public static List<AnnotationType> GetAnnotationTypes(DocumentType documentType)
	{
		// Returns the stored list itself, not a copy, so anything a caller adds or removes is seen
		// by every later lookup for that document type. For example, Images yields fourteen
		// entries without TextReplacement, Link or TextSquiggly.
		if (allowedTypes.ContainsKey(documentType))
			return allowedTypes[documentType];

		// A document type without an entry ends here instead of getting an empty list, so callers
		// must expect ArgumentException; the message embeds the value's ToString.
		throw new ArgumentException(string.Format("key '{0}' doesn't contain any allowed components", documentType));
	}
}
