/*
 * Pairs a text fragment with a Rectangle as a plain holder whose properties can be read and
 * written.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using DraneZo;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
	[ComVisible(false)]
	public class AnnotatedFragment
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string text;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Rectangle rectangle;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnnotatedFragment"/> class.
		/// </summary>
		public AnnotatedFragment(string text, Rectangle rectangle)
		{
			// Both values are stored through the properties without checks, so null text or any
			// rectangle is kept as given.
			this.Text = text;
			this.Rectangle = rectangle;
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public Rectangle Rectangle
		{
			get { return rectangle; }
			set { rectangle = value; }
		}
	}
}
