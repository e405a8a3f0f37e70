/*
 * Reads and writes the external URL of an Aspose.Slides hyperlink container and builds the
 * settings list for a presentation watermark shape. The action type picks the link: Click selects
 * the click link, and every other value selects the mouse-over link. SetHyperlinkChecked runs an
 * evaluation-limit check before it delegates to SetHyperlink.
 */
using System;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Presentation;
using GalnoRas.Watermark.Options.Presentation;

internal static class HyperlinkHelper
{
	internal static string GetHyperlinkUrl(global::Aspose.Slides.IHyperlinkContainer target, PresentationHyperlinkActionType actionType)
	{
		if (actionType == PresentationHyperlinkActionType.Click)
		{
			// A missing link yields null rather than an exception.
			if (target.HyperlinkClick == null)
			{
				return null;
			}
			return target.HyperlinkClick.ExternalUrl;
		}
		if (target.HyperlinkMouseOver == null)
		{
			return null;
		}
		return target.HyperlinkMouseOver.ExternalUrl;
	}

	internal static void SetHyperlink(global::Aspose.Slides.IHyperlinkContainer target, string value, PresentationHyperlinkActionType actionType)
	{
		// A null or empty value removes the chosen link instead of setting an empty URL.
		if (string.IsNullOrEmpty(value))
		{
			if (actionType == PresentationHyperlinkActionType.Click)
			{
				target.HyperlinkManager.RemoveHyperlinkClick();
			}
			else
			{
				target.HyperlinkManager.RemoveHyperlinkMouseOver();
			}
		}
		else if (actionType == PresentationHyperlinkActionType.Click)
		{
			target.HyperlinkManager.SetExternalHyperlinkClick(value);
		}
		else
		{
			target.HyperlinkManager.SetExternalHyperlinkMouseOver(value);
		}
	}

	internal static void SetHyperlinkChecked(global::Aspose.Slides.IHyperlinkContainer target, string value, PresentationHyperlinkActionType actionType)
	{
		EvaluationLimits.ValidatePartChange();
		SetHyperlink(target, value, actionType);
	}

	internal static SettingsCollection BuildShapeEffects(global::GalnoRas.Watermark.Watermark owner, PresentationShapeSettings shapeSettings, IPresentationWatermarkEffects effects, Content content)
	{
		// Shape settings go first, followed by the effects that match the kind of watermark.
		SettingsCollection settings = new SettingsCollection(Array.Empty<SettingsBase>());
		if (shapeSettings != null)
		{
			settings.GetItems().Add(shapeSettings);
		}
		if (owner.HasContent())
		{
			// Image effects on a watermark with content are rejected, and when content is given
			// the error is handed to its settings through crzv before it is thrown.
			if (effects is PresentationImageEffects)
			{
				global::GalnoRas.Watermark.Exceptions.ImageEffectsForTextWatermarkException ex = new global::GalnoRas.Watermark.Exceptions.ImageEffectsForTextWatermarkException();
				content?.GetSettings2().crzv(ex);
				throw ex;
			}
			settings.GetItems().Add(effects as PresentationTextEffects);
		}
		else if (owner.IsSearchable())
		{
			if (effects is PresentationTextEffects)
			{
				global::GalnoRas.Watermark.Exceptions.TextEffectsForImageWatermarkException ex2 = new global::GalnoRas.Watermark.Exceptions.TextEffectsForImageWatermarkException();
				content?.GetSettings2().crzv(ex2);
				throw ex2;
			}
			settings.GetItems().Add(effects as PresentationImageEffects);
		}
		return settings;
	}
}
