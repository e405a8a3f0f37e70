using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
namespace GalnoRas.Metadata.Formats.Document;

/// <summary>
/// Represents a text passage package.
/// </summary>
[ComVisible(false)]
public sealed class WordProcessingComment : CustomPackage
{
	/// <summary>
	/// Id goes through SetId because the public Id has no setter. The other values use their public
	/// setters.
	/// </summary>
	internal WordProcessingComment(int id, string author, string initials, string text, DateTime createdDate)
		: base(MetadataType.WordProcessing)
	{
		SetId(id);
		Author = author;
		Initials = initials;
		Text = text;
		CreatedDate = createdDate;
	}

	/// <summary>
	/// Gets the identifier.
	/// </summary>
	public int Id => GetValue("CommentId").ToStruct(0);

	internal void SetId(int value)
	{
		SetValue("CommentId", value);
	}

	/// <summary>
	/// Gets or sets the author of the comment.
	/// </summary>
	public string Author
	{
		get
		{
			return GetValue("CommentAuthor").ToClass<string>();
		}
		set
		{
			SetValue("CommentAuthor", value);
		}
	}

	/// <summary>
	/// Gets or sets the initials of the author of the comment.
	/// </summary>
	public string Initials
	{
		get
		{
			return GetValue("CommentAuthorInitials").ToClass<string>();
		}
		set
		{
			SetValue("CommentAuthorInitials", value);
		}
	}

	/// <summary>
	/// Gets or sets the comment text.
	/// </summary>
	public string Text
	{
		get
		{
			return GetValue("CommentText").ToClass<string>();
		}
		set
		{
			SetValue("CommentText", value);
		}
	}

	/// <summary>
	/// Gets or sets the date of creation.
	/// </summary>
	public DateTime CreatedDate
	{
		get
		{
			// A missing date reads as DateTime.MinValue instead of throwing.
			return GetValue("CommentCreatedDate").ToStruct(DateTime.MinValue);
		}
		set
		{
			SetValue("CommentCreatedDate", value);
		}
	}

	/// <summary>
	/// These access levels decide what callers may change. The identifier is read-only, while
	/// author, initials, text and creation date can be updated.
	/// </summary>
	internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
	{
		yield return new PropertyDescriptor("CommentId", MetadataPropertyType.Integer, PropertyAccessLevels.Read);
		yield return new PropertyDescriptor("CommentAuthor", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("CommentAuthorInitials", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("CommentText", MetadataPropertyType.String, PropertyAccessLevels.Update);
		yield return new PropertyDescriptor("CommentCreatedDate", MetadataPropertyType.DateTime, PropertyAccessLevels.Update);
	}
}
