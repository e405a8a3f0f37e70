/// <summary>
/// PDF page modes for how a document opens; UseNone, value zero, is the default.
/// </summary>
internal enum PageMode {

	UseNone,

	UseOutlines,

	UseThumbs,

	FullScreen,

	UseOC
}
