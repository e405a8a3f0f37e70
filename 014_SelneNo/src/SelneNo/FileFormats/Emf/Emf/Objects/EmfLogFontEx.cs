using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	/// EMR_EXTCREATEFONTINDIRECTW &amp; EMR_CREATE_COLOR_SPACE_W 
	/// The EmfLogFontEx structure specifies the attributes of a logical font.
	/// </summary>
	public class EmfLogFontEx : EmfLogFont
	{
		private string fullName;

		/// <summary>
		/// Full name of the font.
		/// </summary>
		public string FullName
		{
			get => this.fullName;
			set => this.fullName = value;
		}

		private string style;

		/// <summary>
		/// Style of the font.
		/// </summary>
		public string Style
		{
			get => this.style;
			set => this.style = value;
		}

		private string script;

		/// <summary>
		/// Script of the font.
		/// </summary>
		public string Script
		{
			get => this.script;
			set => this.script = value;
		}

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="emfLogFont"></param>
		public EmfLogFontEx(EmfLogFont emfLogFont)
		{
			// Copies each EmfLogFont property one by one, so a property added to EmfLogFont must
			// be added here as well or it is dropped. FullName, Style and Script stay null after
			// this constructor.
			this.Height = emfLogFont.Height;
			this.Width = emfLogFont.Width;
			this.Escapement = emfLogFont.Escapement;
			this.Orientation = emfLogFont.Orientation;
			this.Weight = emfLogFont.Weight;
			this.Italic = emfLogFont.Italic;
			this.Underline = emfLogFont.Underline;
			this.Strikeout = emfLogFont.Strikeout;
			this.CharSet = emfLogFont.CharSet;
			this.OutPrecision = emfLogFont.OutPrecision;
			this.ClipPrecision = emfLogFont.ClipPrecision;
			this.Quality = emfLogFont.Quality;
			this.PitchAndFamily = emfLogFont.PitchAndFamily;
			this.Facename = emfLogFont.Facename;
		}

		/// <inheritdoc />
		internal override MetaObject DeepClone()
		{
			// The extra fields are strings, which are immutable, so sharing them between a clone
			// and its source cannot leak edits.
			var obj = (EmfLogFontEx) base.DeepClone();
			return obj;
		}
	}
}
