/*
 * Presents an untyped JsonConverter as a converter for T0. The constructor copies six settings
 * from the wrapped converter into the base through paired calls. After that, the type questions
 * and HasDefault are put to the wrapped converter on each call. Every write boxes the typed value
 * to object and passes it to the matching innerConverter overload, and ReadValue is forwarded
 * unchanged.
 */
using ZenbeMex.Fonts;

#nullable disable
namespace ZenbeMex
{
  internal sealed class ForwardingConverter<T0> : ElementReader2<T0>
  {
    private readonly JsonConverter innerConverter;
    /// <summary>
    /// Cached from converter.acyr() at construction, the same value passed to acys, so IsRequired
    /// does not follow any later change in the wrapped converter.
    /// </summary>
    private readonly bool isRequired;

    internal ForwardingConverter(JsonConverter converter)
    {
      this.innerConverter = converter;
      this.acyx(converter.acyw());
      this.acyi(converter.acyy());
      this.acyc(converter.acyb());
      this.acyb(converter.acyi());
      this.acyq(converter.acyp());
      this.acys(converter.acyr());
      this.isRequired = converter.acyr();
    }

        [System.Runtime.CompilerServices.SpecialName]
    internal override System.Type GetItemType() => this.innerConverter.GetItemType();

        [System.Runtime.CompilerServices.SpecialName]
    internal override System.Type GetElementType() => this.innerConverter.GetElementType();

        [System.Runtime.CompilerServices.SpecialName]
    internal override JsonConverter GetElementConverter() => this.innerConverter.GetElementConverter();

        [System.Runtime.CompilerServices.SpecialName]
    public override bool IsRequired() => this.isRequired;

        [System.Runtime.CompilerServices.SpecialName]
    internal override bool HasDefault() => this.innerConverter.HasDefault();

        [System.Runtime.CompilerServices.SpecialName]
    internal override JsonConverter GetInnerConverter() => this.innerConverter;

        /// <summary>
        /// Value-type arguments are boxed here, and a null reference is passed on as null.
        /// </summary>
        public override void WriteValue(ValueWriter writer, T0 value, SerializationContext context) => this.innerConverter.acya(writer, (object) value, context);

        internal override bool TryWriteValue(ValueWriter writer, T0 value, SerializationContext context, ref WriteState state) => this.innerConverter.acya(writer, (object) value, context, ref state);

        public override void WriteElement(ValueWriter writer, [tmq] T0 value, SerializationContext context) => this.innerConverter.zvc(writer, (object) value, context);

        internal override void WriteWithFlag(ValueWriter writer, T0 value, SerializationContext context, bool flag) => this.innerConverter.acya(writer, (object) value, context, flag);

        internal override void WriteToStream(ValueWriter writer, T0 value, SchemaContext schema) => this.innerConverter.acya(writer, (object) value, schema);

        internal override ConfigNode ReadValue(SchemaContext schema) => this.innerConverter.ReadValue(schema);
  }
}
