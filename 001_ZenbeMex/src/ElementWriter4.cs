/// <summary>
/// Writes an image shape as a dictionary with fixed string entries, a nested dictionary holding the
/// InnerElement writer, and the shape's label under three keys. The label is read once in the
/// constructor, and WriteExtra hands the loader to the same InnerElement for its additional output.
/// </summary>
internal sealed class ElementWriter4 : BlockWriter
{
		public ElementWriter4(ElementContext context, ImageShape shape) : base(context)
		{
				this.label = shape.GetLabel();
				this.inner = new InnerElement(context, shape);
		}

		protected override void EmitContent(IBinaryWriter writer)
		{
				writer.BeginDictionary();
				writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076955097));
				writer.cnqf(StringTable2.Lookup(-2076955049));
				writer.BeginDictionary();
				writer.cnqf(StringTable2.Lookup(-2076952296), (BlockWriter) this.inner);
				writer.EndDictionary();
				writer.cnqk(StringTable2.Lookup(-2076952296), this.label);
				writer.cnqk(StringTable2.Lookup(-2076955059), this.label);
				writer.cnqk(StringTable2.Lookup(-2076955013), this.label);
				writer.WriteStringEntry(StringTable2.Lookup(-2076955017), StringTable2.Lookup(-2076954983));
				writer.EndDictionary();
		}

		protected override void WriteExtra(IClipboardLoader loader)
		{
				this.inner.WriteTo(loader);
		}

		private readonly string label;

		private readonly InnerElement inner;
}
