/*
 * Holds a CAD entity attribute whose value is an int, filling it from a stream reader or an object
 * and returning it boxed, all through the typed accessors of the generic base.
 */
namespace SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad
{
	internal sealed class CadEntityIntHandler : CadEntityHandlerBase<int>
	{
		public CadEntityIntHandler(CadEntityAttribute attribute)
		{
			EntityAttribute = attribute;
		}

		public CadEntityIntHandler()
		{
		}

		public CadEntityIntHandler(CadEntityAttribute attribute, CadEntityContext context) : base(attribute, context)
		{
		}

		public CadEntityIntHandler(CadEntityAttribute attribute, CadEntityContext context, int value) : base(attribute, context, value)
		{
		}

		public override void ReadFrom(CadStreamReader reader)
		{
			SetTypedValue(reader.ReadInt32());
		}

		public override void SetValue(object value)
		{
			// The unboxing cast needs a boxed int exactly: a boxed long or short throws
			// InvalidCastException, and null throws NullReferenceException.
			SetTypedValue((int)value);
		}

		internal override object GetValue()
		{
			return GetTypedValue();
		}
	}
}
