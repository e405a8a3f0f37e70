/// <summary>
/// Reads recipient data inside a scope named by the current reader value. It stops unless the
/// element's namespace is the main-part namespace for the current strictness setting, then passes
/// each matching child to the base reader and skips the others.
/// </summary>
internal sealed class PackageWriter4 : MailMergeReader {
	public PackageWriter4() {
	}

	protected override void ReadRecipientData(DocumentWriter3 writer, ZenbeMex.Settings.Odso odso) {
		ReaderContext context = (ReaderContext)(object)writer;
		string scope = context.GetReader().ReadValue();
		context.PushScope(scope);
		try {
			ReaderBase2 reader = context.GetReader();
			if (reader.GetNamespaceUri() != NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Main, context.GetSettings().IsStrict())) {
				return;
			}
			while (reader.ReadNextChild(StringTable2.Lookup(-2076407402))) {
				if (reader.GetLocalName() == StringTable2.Lookup(-2076407454)) {
					base.ReadRecipientData(context, odso);
				} else {
					reader.SkipToEnd();
				}
			}
		} finally {
			// Runs on the early return and on exceptions, so each PushScope is matched.
			context.PopScope();
		}
	}
}
