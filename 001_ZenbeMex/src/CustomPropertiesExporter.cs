/// <summary>
/// Writes a document's custom properties into one block. It returns before creating any writer when
/// no property is exportable. Otherwise it opens the block from the context and writes one element
/// per exportable property, holding a running index, the name, a value from fhpd() and a typed
/// value child. It then closes the block with brdm. WritePropertyValue supplies the typed child and
/// throws for any type it does not handle, which stops the export partway through the block.
/// </summary>
internal static class CustomPropertiesExporter {
	internal static void ExportCustomProperties(dsw context) {
		DocumentWriter writer;
		int index;
		ZenbeMex.Document document = context.auou();
		if (!DocumentInfoExporter.HasExportableProperties(document.CustomDocumentProperties)) {
			return;
		}

		writer = context.auon(StringTable.cgza(1247640154), StringTable.cgza(1247640135), context.auor().crco());
		writer.WriteEndBlock();
		// Numbering starts at 2 and advances only for properties that pass the filter, so skipped
		// ones leave no gaps: three exportable entries get 2, 3 and 4.
		index = 2;
		foreach (ZenbeMex.Properties.DocumentProperty property in document.CustomDocumentProperties) {
			if (DocumentInfoExporter.IsExportableProperty(property)) {
				writer.brdo(StringTable.cgza(1247568048));
				writer.brdp(StringTable.cgza(1247568033), StringTable.cgza(1247640061));
				writer.brdp(StringTable.cgza(1247568029), FormatHelper.FormatInt(index));
				writer.brdp(StringTable.cgza(1247144043), property.Name);
				writer.eycp(StringTable.cgza(1247568011), property.fhpd());
				WritePropertyValue(property, (ElementWriter4)writer);
				writer.brdo();
				index++;
			}
		}

		writer.brdm();
	}

	private static void WritePropertyValue(ZenbeMex.Properties.DocumentProperty property, ElementWriter4 writer) {
		switch (property.Type) {
			// Each handled type writes its own child element; only the String case writes through
			// brdk instead of brdt, and Double is formatted invariantly.
			case ZenbeMex.Properties.PropertyType.Boolean: {
				writer.brdo(StringTable.cgza(1247640008));
				writer.brdt(property.ToBool() ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870));
				writer.brdo();
				break;
			}

			case ZenbeMex.Properties.PropertyType.Number: {
				writer.brdo(StringTable.cgza(1247639994));
				writer.brdt(FormatHelper.FormatInt(property.ToInt()));
				writer.brdo();
				break;
			}

			case ZenbeMex.Properties.PropertyType.Double: {
				writer.brdo(StringTable.cgza(1247639990));
				writer.brdt(FormatHelper.FormatDoubleInvariant(property.ToDouble()));
				writer.brdo();
				break;
			}

			case ZenbeMex.Properties.PropertyType.String: {
				writer.brdo(StringTable.cgza(1247639970));
				writer.brdk((string)property.Value);
				writer.brdo();
				break;
			}

			case ZenbeMex.Properties.PropertyType.DateTime: {
				writer.brdo(StringTable.cgza(1247639954));
				writer.brdt(FormatHelper.FormatDateLong(property.ToDateTime()));
				writer.brdo();
				break;
			}

			// Any type outside the five cases throws, leaving the block opened in
			// ExportCustomProperties unfinished.
			default: {
				throw new System.InvalidOperationException(StringTable.cgza(1247639936));
			}
		}
	}
}
