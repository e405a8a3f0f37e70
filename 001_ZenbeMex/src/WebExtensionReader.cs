/// <summary>
/// Reads a web-extension part into a WebExtension object, opening a reader on the named part and
/// closing it through the context at the end.
/// </summary>
internal sealed class WebExtensionReader
{
	public WebExtensionReader()
	{
	}

	internal static void ReadExtension(string partName, PackageContext context, ZenbeMex.WebExtensions.WebExtension extension)
	{
		// The root element's attributes fill Id and IsFrozen, and any other attribute is ignored.
		DocxReader reader = context.OpenReader(partName);
		string text;
		while (reader.HasAttributes())
		{
			text = reader.GetLocalName();
			if (text == StringTable2.Lookup(-2076903949))
			{
				extension.Id = reader.GetValue();
			}
			else if (text == StringTable2.Lookup(-2076397654))
			{
				extension.IsFrozen = reader.ValueBool();
			}
		}
		// Each child element up to the end of the root element is dispatched by its local name.
		// The reference child fills extension.Reference, and the collection children are each read
		// by their own helper.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076398068)))
		{
			text = reader.GetLocalName();
			if (!(text == StringTable2.Lookup(-2076397659)))
			{
				if (text == StringTable2.Lookup(-2076397611))
				{
					ReadAlternateReferences(reader, extension.AlternateReferences);
				}
				else if (text == StringTable2.Lookup(-2076397581))
				{
					ReadProperties(reader, extension.Properties);
				}
				else if (text == StringTable2.Lookup(-2076397598))
				{
					ReadBindings(reader, extension.Bindings);
				}
				else if (text == StringTable2.Lookup(-2076398061))
				{
					// This child is parsed by FieldCodeParser through the same context, which is
					// cast to ReaderContext.
					extension.SetBlock(FieldCodeParser.ParseBlock((ReaderContext)context));
				}
				else
				{
					// Unrecognised child elements are skipped whole, so one unknown element does
					// not stop the loop.
					reader.SkipToEnd();
				}
				continue;
			}
			ReadReference(reader, extension.Reference);
		}
		context.CloseReader();
	}

	/// <summary>
	/// Fills a reference from attributes only. The same element name is also used for the entries
	/// inside the alternate-references list.
	/// </summary>
	private static void ReadReference(DocxReader reader, ZenbeMex.WebExtensions.WebExtensionReference reference)
	{
		while (reader.HasAttributes())
		{
			string text = reader.GetLocalName();
			if (text == StringTable2.Lookup(-2076903949))
			{
				reference.Id = reader.GetValue();
			}
			else if (text == StringTable2.Lookup(-2076935674))
			{
				reference.Store = reader.GetValue();
			}
			else if (text == StringTable2.Lookup(-2076717247))
			{
				reference.Version = reader.GetValue();
			}
			else if (text == StringTable2.Lookup(-2076398031))
			{
				// The value is lower-cased before parsing, so the store type matches regardless of
				// letter case.
				reference.StoreType = EnumStringConverter.ParseWebExtensionStoreType(reader.GetValue().ToLower());
			}
		}
	}

	private static void ReadAlternateReferences(DocxReader reader, ZenbeMex.WebExtensions.WebExtensionReferenceCollection references)
	{
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076397611)))
		{
			// Each matching entry is added to the collection before its attributes are read, so
			// the entry is kept in its place in the list.
			if (reader.GetLocalName() == StringTable2.Lookup(-2076397659))
			{
				ZenbeMex.WebExtensions.WebExtensionReference webExtensionReference = new ZenbeMex.WebExtensions.WebExtensionReference();
				references.Add(webExtensionReference);
				ReadReference(reader, webExtensionReference);
			}
			else
			{
				reader.SkipToEnd();
			}
		}
	}

	private static void ReadProperties(DocxReader reader, ZenbeMex.WebExtensions.WebExtensionPropertyCollection properties)
	{
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076397581)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076356636))
			{
				ZenbeMex.WebExtensions.WebExtensionProperty webExtensionProperty = ReadProperty(reader);
				properties.Add(webExtensionProperty);
			}
			else
			{
				reader.SkipToEnd();
			}
		}
	}

	private static ZenbeMex.WebExtensions.WebExtensionProperty ReadProperty(DocxReader reader)
	{
		ZenbeMex.WebExtensions.WebExtensionProperty webExtensionProperty = new ZenbeMex.WebExtensions.WebExtensionProperty();
		while (reader.HasAttributes())
		{
			string text = reader.GetLocalName();
			if (text == StringTable2.Lookup(-2076914704))
			{
				webExtensionProperty.Name = reader.GetValue();
			}
			else if (text == StringTable2.Lookup(-2076847359))
			{
				webExtensionProperty.Value = reader.GetValue();
			}
		}
		return webExtensionProperty;
	}

	private static void ReadBindings(DocxReader reader, ZenbeMex.WebExtensions.WebExtensionBindingCollection bindings)
	{
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076397598)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076398047))
			{
				ZenbeMex.WebExtensions.WebExtensionBinding webExtensionBinding = ReadBinding(reader);
				bindings.Add(webExtensionBinding);
			}
			else
			{
				reader.SkipToEnd();
			}
		}
	}

	private static ZenbeMex.WebExtensions.WebExtensionBinding ReadBinding(DocxReader reader)
	{
		ZenbeMex.WebExtensions.WebExtensionBinding webExtensionBinding = new ZenbeMex.WebExtensions.WebExtensionBinding();
		while (reader.HasAttributes())
		{
			string text = reader.GetLocalName();
			if (!(text == StringTable2.Lookup(-2076903949)))
			{
				if (text == StringTable2.Lookup(-2076397997))
				{
					webExtensionBinding.AppRef = reader.GetValue();
				}
				else if (text == StringTable2.Lookup(-2076907344))
				{
					// The binding type is also lower-cased before parsing. Unknown attributes on a
					// binding are ignored.
					webExtensionBinding.BindingType = EnumStringConverter.ParseWebExtensionBindingType(reader.GetValue().ToLower());
				}
			}
			else
			{
				webExtensionBinding.Id = reader.GetValue();
			}
		}
		return webExtensionBinding;
	}
}
