		/// <summary>
		/// Exposes an array math object's settings as typed getter and setter pairs, each tied to a
		/// fixed integer key. A getter passes its key to the inherited eeky method and casts the
		/// result; a setter passes the key, the value and a boolean to eekw. GetMathObjectType
		/// reports Array.
		/// </summary>
		internal sealed class ArrayProperties : MathObjectHandler
	{
		public ArrayProperties()
		{
		}

		internal override ZenbeMex.Math.MathObjectType GetMathObjectType()
		{
			return ZenbeMex.Math.MathObjectType.Array;
		}

		internal HorizontalAlignment2 Alignment()
		{
			return (HorizontalAlignment2)eeky(15230);
		}

		internal void SetAlignment(HorizontalAlignment2 value)
		{
			// The flag is false only for Center; the other setters compute it the same way, as the
			// value itself or a nonzero test.
			eekw(15230, value, value != HorizontalAlignment2.Center);
		}

		internal bool ShowPlaceholder()
		{
			return (bool)eeky(15240);
		}

		internal void SetShowPlaceholder(bool value)
		{
			eekw(15240, value, value);
		}

		internal bool Reverse()
		{
			return (bool)eeky(15250);
		}

		internal void SetReverse(bool value)
		{
			eekw(15250, value, value);
		}

		internal BorderStyle Style()
		{
			return (BorderStyle)eeky(15270);
		}

		internal void SetStyle(BorderStyle value)
		{
			eekw(15270, value, (uint)value != 0);
		}

		internal int Spacing()
		{
			return (int)eeky(15260);
		}

		internal void SetSpacing(int value)
		{
			eekw(15260, value, value != 0);
		}
	}
