/*
 * Supplies a plugin whose Register fills the inherited baoo table with five string keys, each
 * paired with a handler type, and whose TryWriteSection returns true without reading the stream.
 */
using System.IO;

internal sealed class AdditionalTypeRegistrar : PluginLoaderBase {
	public override bool TryWriteSection(int code,System.IO.Stream stream) {
		return true;
	}

	internal override void Register() {
		baoo.Add(ResourceStrings2.GetString(-922796623),typeof(LineSuffixDescriptor));
		baoo.Add(ResourceStrings2.GetString(-922796673),typeof(CountLine));
		baoo.Add(ResourceStrings2.GetString(-922796649),typeof(PlaceholderText));
		baoo.Add(ResourceStrings2.GetString(-922796589),typeof(NumberedLabel));
		baoo.Add(ResourceStrings2.GetString(-922796693),typeof(NullNameProvider));
	}
}
