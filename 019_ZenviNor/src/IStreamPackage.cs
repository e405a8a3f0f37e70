/// <summary>
/// Exposes a manifest, reports whether entries exist, and maps name-to-stream dictionaries through
/// ReadEntries.
/// </summary>
internal interface IStreamPackage{IItemStore GetManifest();bool HasEntries();System.Collections.Generic.Dictionary<string,System.IO.Stream>ReadEntries(System.Collections.Generic.Dictionary<string,System.IO.Stream>entries);}
