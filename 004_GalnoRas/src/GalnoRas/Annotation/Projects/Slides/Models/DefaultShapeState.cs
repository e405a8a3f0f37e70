/*
 * Links a shape's old name and generated name to the saved states of its paragraphs.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Slides.Models
{
	[Serializable]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class DefaultShapeState
	{
		private string _shapeOldName;

		private string _generatedName;

		private DefaultParagraphState[] _paragraphStates;

		[XmlElement]
		public string ShapeOldName
		{
			get
			{
				return _shapeOldName;
			}
			set
			{
				_shapeOldName = value;
			}
		}

		[XmlElement]
		public string GeneratedName
		{
			get
			{
				return _generatedName;
			}
			set
			{
				_generatedName = value;
			}
		}

		/// <summary>
		/// XmlArray writes a ParagraphStates wrapper element that holds one DefaultParagraphState
		/// element per entry.
		/// </summary>
		[XmlArray]
		public DefaultParagraphState[] ParagraphStates
		{
			get
			{
				return _paragraphStates;
			}
			set
			{
				_paragraphStates = value;
			}
		}
	}
}
