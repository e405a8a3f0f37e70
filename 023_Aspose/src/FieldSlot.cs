	/// <summary>
	/// Value entry of kind 18 that pairs a reflected field with the value read from it and an
	/// optional inner entry.
	/// </summary>
	internal sealed class FieldSlot : UnsupportedValueBase
	{
		private object value;

		private System.Reflection.FieldInfo field;

		private UnsupportedValueBase inner;

		public FieldSlot(System.Reflection.FieldInfo field, object value)
			: this()
		{
			this.SetField(field);
			this.SetValue(value);
		}

		public FieldSlot(System.Reflection.FieldInfo field, object value, UnsupportedValueBase inner)
			: this(field, value)
		{
			this.SetInner(inner);
		}

		private FieldSlot()
			: base(18)
		{
		}

		public object Code()
		{
			return value;
		}

		private void SetValue(object newValue)
		{
			value = newValue;
		}

		public System.Reflection.FieldInfo GetFieldInfo()
		{
			return field;
		}

		private void SetField(System.Reflection.FieldInfo newField)
		{
			field = newField;
		}

		public UnsupportedValueBase GetInner()
		{
			return inner;
		}

		private void SetInner(UnsupportedValueBase newInner)
		{
			inner = newInner;
		}

		public override ValueAdapter Resolve(ValueAdapter other)
		{
			// The value type is copied before the kind check, so a rejected argument still leaves
			// this entry's type changed.
			base.SetValueType(other.GetValueType());
			if (other.Code() != 18)
			{
				throw new System.ArgumentOutOfRangeException();
			}
			// The cast is valid only because the kind check above accepted 18, the kind every
			// FieldSlot passes to its base.
			FieldSlot source = (FieldSlot)other;
			SetValue(source.Code());
			SetField(source.GetFieldInfo());
			return this;
		}

		/// <summary>
		/// Shallow copy: the value object, field and inner entry are shared with the copy, not
		/// cloned.
		/// </summary>
		public override ValueAdapter Payload()
		{
			FieldSlot copy = new FieldSlot();
			copy.SetValue(Code());
			copy.SetField(GetFieldInfo());
			copy.SetInner(GetInner());
			copy.SetValueType(GetValueType());
			return copy;
		}
	}
