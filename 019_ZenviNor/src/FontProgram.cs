/*
 * Describes one font program by its two names, its file kind and its file keys, and builds one
 * from a path or a stream by picking a loader from the file kind. Each name is kept both as a
 * string and as a SpellingDictionary, so callers can use either form. Type1 input goes through
 * Type1FontLoader, CFF input goes straight to a constructor, and TTF or any other kind falls
 * through to FontLoader.
 */
using System.IO;

internal partial class FontProgram {
	internal FontFileType Kind;

	internal CaseInsensitiveKey[] Files;

	internal SpellingDictionary PrimaryNameObject;

	internal SpellingDictionary SecondaryNameObject;

	internal string PrimaryName;

	internal string SecondaryName;

	/// <summary>
	/// Wraps each plain name in a new SpellingDictionary so that both forms of each name stay in
	/// step.
	/// </summary>
	public FontProgram(string primaryName, string secondaryName, FontFileType kind, CaseInsensitiveKey[] files) {
		PrimaryNameObject = new SpellingDictionary(primaryName);
		PrimaryName = primaryName;
		SecondaryNameObject = new SpellingDictionary(secondaryName);
		SecondaryName = secondaryName;
		Kind = kind;
		Files = files;
	}

	/// <summary>
	/// Takes the string names from each dictionary's preferred spelling, so a null dictionary
	/// throws here.
	/// </summary>
	public FontProgram(SpellingDictionary primaryName, SpellingDictionary secondaryName, FontFileType kind, CaseInsensitiveKey[] files) {
		PrimaryNameObject = primaryName;
		SecondaryNameObject = secondaryName;
		PrimaryName = primaryName.GetPreferredSpelling();
		SecondaryName = secondaryName.GetPreferredSpelling();
		Kind = kind;
		Files = files;
	}

	/// <summary>
	/// For the loader cases the path is opened as a FileStreamSource3, while CFF gets only a
	/// CaseInsensitiveKey built from the file's FileInfo.
	/// </summary>
	public static FontProgram LoadFromPath(string path, FontFileType fileType) {
		switch (fileType) {
		case FontFileType.Type1:
			StreamSourceBase type1Source = new FileStreamSource3(path);
			Type1FontLoader type1Loader = new Type1FontLoader();
			return type1Loader.Create(type1Source);
		case FontFileType.CFF:
			return new FontProgram(fileType, new CaseInsensitiveKey(new FileInfo(path)));
		case FontFileType.TTF:
		// Unknown kinds share the TTF branch, so a wrong FontFileType reaches FontLoader instead
		// of failing at this switch.
		default:
			StreamSourceBase source = new FileStreamSource3(path);
			FontLoader loader = new FontLoader();
			return loader.Create(source);
		}
	}

	public static FontProgram LoadFromStream(StreamSourceBase source, FontFileType fileType) {
		switch (fileType) {
		case FontFileType.Type1:
			Type1FontLoader type1Loader = new Type1FontLoader();
			return type1Loader.Create(source);
		case FontFileType.CFF:
			return new FontProgram(fileType, source);
		case FontFileType.TTF:
		default:
			FontLoader loader = new FontLoader();
			return loader.Create(source);
		}
	}

	public virtual string GetPrimaryName() {
		return PrimaryName;
	}

	public virtual SpellingDictionary GetPrimaryNameObject() {
		return PrimaryNameObject;
	}

	public virtual string GetSecondaryName() {
		return SecondaryName;
	}

	public SpellingDictionary GetSecondaryNameObject() {
		return SecondaryNameObject;
	}

	public FontFileType GetKind() {
		return Kind;
	}

	public CaseInsensitiveKey[] GetFiles() {
		return Files;
	}
}
