using System;
using System.Drawing;

namespace Aspose.PSD.Shapes
{
	/// <summary>
	/// Represents a shape of a text.
	/// </summary>	
	[Serializable]
	public sealed class TextShape : RectangleProjectedShape
	{
        #region Fields
		private string text;        
		private Font font;
		private StringFormat stringFormat;
        #endregion

		#region Constructors		

		public TextShape() : base()
		{ }

		/// <summary>
		/// Text, font and format are stored by reference and not validated; any may be null.
		/// </summary>
		public TextShape(string text, RectangleF rectangle, Font font, StringFormat stringFormat) : base(rectangle)
		{
			this.text = text;
			this.font = font;
			this.stringFormat = stringFormat;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets a text to be drawn.
		/// </summary>
		public String Text
		{
			get { return this.text; }
			set { this.text = value; }
		}

		/// <summary>
		/// Gets or sets a font to be drawn.
		/// </summary>
		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		/// <summary>
		/// Gets or sets string formatting information.
		/// </summary>
		public StringFormat TextFormat
		{
			get { return this.stringFormat; }
			set { this.stringFormat = value; }
		}	

		/// <summary>
		/// Gets HasSegments value. If text is empty value is false.
		/// </summary>
		public override bool HasSegments
		{
			get 
			{
				// A null or empty text yields no segments even when the rectangle itself would
				// have some.
				return ((!string.IsNullOrEmpty(this.text)) && (base.HasSegments));
			}
		}

		#endregion
	}
}
