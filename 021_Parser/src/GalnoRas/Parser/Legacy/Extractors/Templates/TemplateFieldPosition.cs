/*
 * Describes how a template field is located, as one of three kinds: a fixed rectangle, a regular
 * expression, or a position relative to another named field within a search area. Each kind's
 * constructor first runs the parameterless one to set defaults, then sets Type and its own values.
 * Properties that belong to the other kinds keep those defaults, so a Fixed position reports a
 * null Regex, RelatedPositionType Left and CanScaleSearchAreaSize true.
 */
using System;

namespace GalnoRas.Parser.Legacy.Extractors.Templates
{
	/// <summary>
	/// This class is obsolete and will be available till January 2020 (v20.1)
	/// </summary>
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
	public sealed class TemplateFieldPosition
	{
		private readonly TemplateFieldPositionType type;
		private readonly Rectangle rectangle;
		private readonly string regex;
		private readonly string relatedFieldName;
		private readonly TemplateFieldRelatedPositionType relatedPositionType;
		private readonly Size searchAreaSize;
		private readonly bool canScaleSearchAreaSize;

		private TemplateFieldPosition(Rectangle rectangle)
			: this()
		{
		    if (rectangle == null)
		    {
		        throw new ArgumentNullException("rectangle");
		    }
			type = TemplateFieldPositionType.Fixed;
			this.rectangle = rectangle;
		}

		/// <summary>
		/// Only rejects null or whitespace-only text; the pattern itself isn't checked here.
		/// </summary>
		private TemplateFieldPosition(string regex)
			: this()
		{
		    if (regex == null || regex.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "regex");
		    }
			type = TemplateFieldPositionType.Regex;
			this.regex = regex;
		}

		/// <summary>
		/// Upper-cases the related name so that it matches the upper-cased TemplateField names that
		/// DocumentTemplate compares against.
		/// </summary>
		private TemplateFieldPosition(string relatedFieldName, TemplateFieldRelatedPositionType relatedPositionType, Size searchAreaSize, bool canScaleSearchAreaSize)
			: this()
		{
		    if (relatedFieldName == null || relatedFieldName.Trim().Length == 0)
		    {
		        throw new ArgumentException("InvalidString", "relatedFieldName");
		    }
		    if (searchAreaSize == null)
		    {
		        throw new ArgumentNullException("searchAreaSize");
		    }
			type = TemplateFieldPositionType.Related;
			this.relatedFieldName = relatedFieldName.ToUpperInvariant();
			this.relatedPositionType = relatedPositionType;
			this.searchAreaSize = searchAreaSize;
			this.canScaleSearchAreaSize = canScaleSearchAreaSize;
		}

		/// <summary>
		/// Sets defaults shared by all kinds; it doesn't set type, which every constructor that
		/// chains to it does.
		/// </summary>
		private TemplateFieldPosition()
		{
			rectangle = null;
			regex = null;
			relatedFieldName = null;
			relatedPositionType = TemplateFieldRelatedPositionType.Left;
			searchAreaSize = null;
			canScaleSearchAreaSize = true;
		}

		public TemplateFieldPositionType Type
		{
		    get
		    {
		        return type;
		    }
		}

		public Rectangle Rectangle
		{
		    get
		    {
		        return rectangle;
		    }
		}

		public string Regex
		{
		    get
		    {
		        return regex;
		    }
		}

		public string RelatedFieldName
		{
		    get
		    {
		        return relatedFieldName;
		    }
		}

		public TemplateFieldRelatedPositionType RelatedPositionType
		{
		    get
		    {
		        return relatedPositionType;
		    }
		}

		public Size SearchAreaSize
		{
		    get
		    {
		        return searchAreaSize;
		    }
		}

		public bool CanScaleSearchAreaSize
		{
		    get
		    {
		        return canScaleSearchAreaSize;
		    }
		}

		/// <summary>
		/// All constructors are private, so these factories are the only way to create an instance.
		/// </summary>
		public static TemplateFieldPosition CreateFixed(Rectangle rectangle)
		{
			return new TemplateFieldPosition(rectangle);
		}

		public static TemplateFieldPosition CreateRegex(string regex)
		{
			return new TemplateFieldPosition(regex);
		}

		/// <summary>
		/// Defaults canScaleSearchAreaSize to true, the same as the parameterless constructor.
		/// </summary>
		public static TemplateFieldPosition CreateRelated(string relatedFieldName, TemplateFieldRelatedPositionType relatedPositionType, Size searchAreaSize)
		{
			return new TemplateFieldPosition(relatedFieldName, relatedPositionType, searchAreaSize, true);
		}

		public static TemplateFieldPosition CreateRelated(string relatedFieldName, TemplateFieldRelatedPositionType relatedPositionType, Size searchAreaSize, bool canScaleSearchAreaSize)
		{
			return new TemplateFieldPosition(relatedFieldName, relatedPositionType, searchAreaSize, canScaleSearchAreaSize);
		}
	}
}
