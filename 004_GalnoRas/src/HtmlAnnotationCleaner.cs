/*
 * Removes annotation formatting from an email or HTML document and saves the result. SaveVersion
 * detects the stored format, converts the stream through MailConverter and loads it. CleanAndSave
 * then clears the formatting inside comment ranges, deletes the Annotations custom property, saves
 * as DOCX into the output stream and passes that stream back through MailConverter. Each stage is
 * logged with a localized message.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using ZenbeMex;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Options;

internal sealed class HtmlAnnotationCleaner : IVersionSaver
{
	private readonly CultureInfo culture;

	private readonly ICultureFormatter localizer;

	private readonly DefaultSettingsHolder logger = DefaultSettingsHolder.GetInstance();

	public HtmlAnnotationCleaner(CultureInfo culture, ICultureFormatter localizer)
	{
		this.culture = culture;
		this.localizer = localizer;
	}

	public void SaveVersion(GalnoRas.Annotation.Document document, Stream stream, VersionsList parameters)
	{
		Document document2 = DocumentLoader6.LoadDocument(MailConverter.ConvertFormat(document.Stream, DocumentTypeDetector.DetectFormat(document.Stream, document.Password)), document.Password);
		CleanAndSave(stream, document2);
	}

	private void CleanAndSave(Stream stream, Document document)
	{
		logger.Log(localizer.LocalizeWithCulture("CLEANUP.STARTED.EMAILHTML", culture), LogLevel2.Info, null);
		RemoveAnnotationFormatting(document);
		RemoveAnnotationsProperty(document);
		logger.Log(localizer.LocalizeWithCulture("METADATA.CLEANUP", culture), LogLevel2.Info, null);
		document.Save(stream, SaveFormat.Docx);
		logger.Log(localizer.LocalizeWithCulture("DOCUMENT.SAVED.EMAILHTML", culture), LogLevel2.Info, null);
		MailConverter.Convert(stream);
	}

	private void RemoveAnnotationsProperty(Document document)
	{
		if (document.CustomDocumentProperties.Contains("Annotations"))
		{
			document.CustomDocumentProperties.Remove("Annotations");
		}
	}

	private void RemoveAnnotationFormatting(Document document)
	{
		CommentRangeStart comment = null;
		NodeCollection childNodes = document.GetChildNodes(NodeType.CommentRangeStart, true);
		NodeCollection childNodes2 = document.GetChildNodes(NodeType.CommentRangeEnd, true);
		NodeCollection childNodes3 = document.GetChildNodes(NodeType.Comment, true);
		// For each comment range start, finds the range end and the comment with the same Id. The
		// first and last runs inside that range decide the annotation type and bound the runs to
		// clear.
		foreach (CommentRangeStart item in childNodes)
		{
			comment = item;
			foreach (CommentRangeEnd item2 in childNodes2)
			{
				if (comment.Id != item2.Id)
				{
					continue;
				}
				foreach (Node item3 in childNodes3)
				{
					Comment commentNode = (Comment)item3;
					if (commentNode.Id != comment.Id)
					{
						continue;
					}
					Node node;
					// Searches forward from the start marker for the first run before the end
					// marker. If no run is found, the range is left untouched and the comment loop
					// exits.
					for (node = comment.NextSibling; node != item2 && node != null; node = node.NextSibling)
					{
						if (node is ZenbeMex.Run)
						{
							break;
						}
					}
					if (!(node is ZenbeMex.Run))
					{
						break;
					}
					Node node2;
					for (node2 = item2.PreviousSibling; node2 != comment && node2 != null; node2 = node2.PreviousSibling)
					{
						if (node2 is ZenbeMex.Run)
						{
							break;
						}
					}
					if (!(node2 is ZenbeMex.Run))
					{
						break;
					}
					// The type is judged from the first run. Strikethrough is checked first, then
					// single or thick underline, then black highlight; anything else stays
					// TextHighlight.
					AnnotationType aType = AnnotationType.TextHighlight;
					ZenbeMex.Run run = node as ZenbeMex.Run;
					if (run.Font.StrikeThrough)
					{
						aType = AnnotationType.TextStrikeout;
					}
					else if (run.Font.Underline == Underline.Single || run.Font.Underline == Underline.Thick)
					{
						aType = AnnotationType.TextUnderline;
					}
					else if (run.Font.HighlightColor.ToArgb() == Color.Black.ToArgb())
					{
						aType = AnnotationType.TextRedaction;
					}
					logger.Log($"{localizer.LocalizeWithCulture("ANNOTATION.CLEANED", culture)} - {aType}", LogLevel2.Info, null);
					ClearFormatting(aType, run);
					// Clears each following run up to and including the last run found, and stops
					// early if no next run exists.
					while (run != node2)
					{
						run = RunTextHelper.FindNextRun(run);
						if (run == null)
						{
							break;
						}
						ClearFormatting(aType, run);
					}
				}
			}
		}
		childNodes2.Clear();
		childNodes.Clear();
		childNodes3.Clear();
	}

	private void ClearFormatting(AnnotationType annotationType, ZenbeMex.Run run)
	{
		if (annotationType == AnnotationType.TextRedaction)
		{
			run.Font.HighlightColor = Color.Empty;
			return;
		}
		if (annotationType == AnnotationType.TextStrikeout)
		{
			run.Font.StrikeThrough = false;
			return;
		}
		if (annotationType == AnnotationType.TextUnderline)
		{
			run.Font.Underline = Underline.None;
			return;
		}
		// TextHighlight annotations reach this line and only log a warning. This message uses
		// Localize without the culture.
		logger.Log(localizer.Localize("UNSUPPORTED.ANNOTATION.TYPE"), LogLevel2.Warning, null);
	}
}
