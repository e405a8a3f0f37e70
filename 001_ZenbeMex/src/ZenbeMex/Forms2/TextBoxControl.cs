namespace ZenbeMex.Forms2
{
	/// <summary>
	/// Represents the OLE TextBox control See the ActiveX TextBox specification.
	/// </summary>
	public class TextBoxControl : MorphDataControl
	{
	   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	   private readonly hgm defaultSize = hgm.beue(72d, 18d);

		internal TextBoxControl(string name) : base(name)
		{
			// Applies the 72 by 18 default when the control is built.
			this.deug(defaultSize);
		}

		/// <summary>
		/// Gets the type of this control (TextBox).
		/// </summary>
		public override ZenbeMex.Drawing.Ole.Forms2OleControlType Type
		{
			get { return ZenbeMex.Drawing.Ole.Forms2OleControlType.Textbox; }
		}

		/// <summary>
		/// Gets or sets the text of the control.
		/// </summary>
		public string Text
		{
			get { return Value; }
			// Writes go through deuj while reads come from Value.
			set { deuj(value); }
		}

		internal override jhw qwd()
		{
			return jhw.TextBox;
		}

		/// <summary>
		/// Represents the Value property of the control.
		/// </summary>
		internal string GetValueProperty()
		{
			// The cast assumes the value stored under this key is a string; a value of another
			// type stored under the same key makes this cast throw.
			return (string)deud.cutk(31600);
		}

		internal void SetValueProperty(string value)
		{
			deud.cute(31600, value);
		}

		/// <summary>
		/// Represents the MaxLength property of the control.
		/// </summary>
		internal uint GetMaxLength()
		{
			// Unboxing to uint throws unless the stored value is exactly a uint, so SetMaxLength
			// must remain the only writer of this key.
			return (uint)deud.cutk(31610);
		}

		internal void SetMaxLength(uint value)
		{
			deud.cute(31610, value);
		}

		/// <summary>
		/// Represents the PasswordChar property of the control.
		/// </summary>
		internal jml GetPasswordChar()
		{
			return (jml)deud.cutk(31605);
		}

		internal void SetPasswordChar(jml value)
		{
			deud.cute(31605, value);
		}

		/// <summary>
		/// Represents the BorderStyle property of the control.
		/// </summary>
		internal emn GetBorderStyle()
		{
			return (emn)deud.cutk(31625);
		}

		internal void SetBorderStyle(emn value)
		{
			deud.cute(31625, value);
		}

		/// <summary>
		/// Gets the CLSID for a virtual TextBox OLE control.
		/// </summary>
		protected override string ClsidVirtual
		{
			// The CLSID string comes from an encoded lookup, so the number passed here must not be
			// changed or reused for another string.
			get { return eog.armr(1023029046); }
		}
	}
}
