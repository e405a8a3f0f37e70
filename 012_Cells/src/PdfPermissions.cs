/*
 * Holds a title, an author and a set of boolean permission flags with no logic of its own. Most
 * values are read and written through plain get/set method pairs that store what they are given
 * without checks. Strings default to null and flags to false until set.
 */
using System;
using System.ComponentModel;

internal sealed class PdfPermissions {
	string _title;
	string _author;
	bool _printable;
	bool _copyable;
	bool _extractContent;
	bool _annotatable;
	bool _formFilling;
	bool _accessibility;
	bool _assembly;
	bool _highQuality;
	/// <summary>
	/// Kept apart from _printable: each has its own accessors, and setting one never changes the
	/// other.
	/// </summary>
	bool _printing;

	public string GetTitle() {
		return _title;
	}
	public void SetTitle(string value) {
		_title = value;
	}

	public string GetAuthor() {
		return _author;
	}
	public void SetAuthor(string value) {
		_author = value;
	}

	public bool GetPrintable() {
		return _printable;
	}
	public void SetPrintable(bool value) {
		_printable = value;
	}

	public bool GetCopyable() {
		return _copyable;
	}
	public void SetCopyable(bool value) {
		_copyable = value;
	}

	/// <summary>
	/// The content-extraction flag is a property rather than a method pair. It is marked obsolete
	/// and hidden from editors and designers, yet it still reads and writes its backing field
	/// directly.
	/// </summary>
	[Obsolete("Use ExtractContentPermission property instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public bool ExtractContentPermission {
		get { return _extractContent; }
		set { _extractContent = value; }
	}

	public bool GetAnnotatable() {
		return _annotatable;
	}
	public void SetAnnotatable(bool value) {
		_annotatable = value;
	}

	public bool GetFormFilling() {
		return _formFilling;
	}
	public void SetFormFilling(bool value) {
		_formFilling = value;
	}

	public bool GetAccessibility() {
		return _accessibility;
	}
	public void SetAccessibility(bool value) {
		_accessibility = value;
	}

	public bool GetAssembly() {
		return _assembly;
	}
	public void SetAssembly(bool value) {
		_assembly = value;
	}

	public bool GetHighQuality() {
		return _highQuality;
	}
	public void SetHighQuality(bool value) {
		_highQuality = value;
	}

	public bool GetPrinting() {
		return _printing;
	}
	public void SetPrinting(bool value) {
		_printing = value;
	}
}
