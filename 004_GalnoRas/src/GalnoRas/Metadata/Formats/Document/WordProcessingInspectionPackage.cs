using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Document;
using GalnoRas.Metadata.Standards.Signing;
using GalnoRas.Metadata.Tagging;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a document inspection package.
/// </summary>
[ComVisible(false)]
public sealed class WordProcessingInspectionPackage : CustomPackage
{
	private readonly DocumentPackager packager;

	private readonly RevisionManager revisionManager;

	/// <summary>
	/// Only revisions are filled here. Comments, fields, hidden text and signatures come later
	/// through their internal setters.
	/// </summary>
	internal WordProcessingInspectionPackage(DocumentPackager context, RevisionManager revisionReader)
		: base(MetadataType.WordProcessing)
	{
		packager = context;
		revisionManager = revisionReader;
		SetRevisions(revisionReader.GetRevisions());
	}

	/// <summary>
	/// Gets the document comments.
	/// </summary>
	public WordProcessingComment[] Comments => GetValue("InspectionComments").ToArray<WordProcessingComment>();

	internal void SetComments(WordProcessingComment[] value)
	{
		SetValue("InspectionComments", value);
	}

	/// <summary>
	/// Gets the document fields.
	/// </summary>
	public WordProcessingField[] Fields => GetValue("InspectionFields").ToArray<WordProcessingField>();

	internal void SetFields(WordProcessingField[] value)
	{
		SetValue("InspectionFields", value);
	}

	/// <summary>
	/// Gets the document hidden text.
	/// </summary>
	public string[] HiddenText => GetValue("InspectionHiddenText").ToArray<string>();

	internal void SetHiddenText(string[] value)
	{
		SetValue("InspectionHiddenText", value);
	}

	/// <summary>
	/// Gets the document signatures.
	/// </summary>
	public DigitalSignature[] DigitalSignatures => GetValue("InspectionDigitalSignatures").ToArray<DigitalSignature>();

	internal void SetDigitalSignatures(DigitalSignature[] value)
	{
		SetValue("InspectionDigitalSignatures", value);
	}

	/// <summary>
	/// Gets the document revision changes.
	/// </summary>
	public WordProcessingRevision[] Revisions => GetValue("InspectionRevisions").ToArray<WordProcessingRevision>();

	internal void SetRevisions(WordProcessingRevision[] value)
	{
		SetValue("InspectionRevisions", value);
	}

	/// <summary>
	/// Removes the specified properties.
	/// </summary>
	/// <param name="predicate">Properties selection condition.</param>
	/// <returns>Removed properties count.</returns>
	public override int RemoveProperties(Func<MetadataProperty, bool> predicate)
	{
		// After the base removal, each of comments, fields and hidden text that now reads null has
		// the matching visitor applied to the document. This also happens when that collection was
		// already null before the call. Signatures and revisions are never passed to the packager
		// here.
		int result = base.RemoveProperties(predicate);
		if (Comments == null)
		{
			packager.ApplyVisitors(InspectionKind.InspectionComment);
		}
		if (Fields == null)
		{
			packager.ApplyVisitors(InspectionKind.InspectionField);
		}
		if (HiddenText == null)
		{
			packager.ApplyVisitors(InspectionKind.InspectionHiddenText);
		}
		return result;
	}

	/// <summary>
	/// Removes all comments.
	/// </summary>
	public void ClearComments()
	{
		// Goes through RemoveProperties so that the comment visitor is applied as well.
		RemoveProperties((MetadataProperty property) => property.Name == "InspectionComments");
	}

	/// <summary>
	/// Removes all fields.
	/// </summary>
	public void ClearFields()
	{
		RemoveProperties((MetadataProperty property) => property.Name == "InspectionFields");
	}

	/// <summary>
	/// Removes all hidden text records.
	/// </summary>
	public void ClearHiddenText()
	{
		RemoveProperties((MetadataProperty property) => property.Name == "InspectionHiddenText");
	}

	/// <summary>
	/// Accepts all revision changes.
	/// </summary>
	public void AcceptAllRevisions()
	{
		// The revision manager changes the document first. The property is then set to null so
		// that Revisions no longer lists the resolved changes.
		revisionManager.AcceptAll();
		SetRevisions(null);
	}

	/// <summary>
	/// Rejects all revision changes.
	/// </summary>
	public void RejectAllRevisions()
	{
		revisionManager.RejectAll();
		SetRevisions(null);
	}

	/// <summary>
	/// Performs no sanitization for this package.
	/// </summary>
	/// <returns>Always zero.</returns>
	public override int Sanitize()
	{
		return 0;
	}

	/// <summary>
	/// Revisions are read-only here and change only through AcceptAllRevisions or
	/// RejectAllRevisions. The other entries allow removal only, and their tags let tag-based
	/// searches find them.
	/// </summary>
	internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
	{
		yield return new PropertyDescriptor("InspectionComments", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Document.UserComment, Tags.Content.Comment);
		yield return new PropertyDescriptor("InspectionFields", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Document.Field);
		yield return new PropertyDescriptor("InspectionHiddenText", MetadataPropertyType.StringArray, PropertyAccessLevels.Remove, Tags.Document.HiddenData);
		yield return new PropertyDescriptor("InspectionDigitalSignatures", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.PropertyType.DigitalSignature);
		yield return new PropertyDescriptor("InspectionRevisions", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Read, Tags.Document.Revision);
	}
}
