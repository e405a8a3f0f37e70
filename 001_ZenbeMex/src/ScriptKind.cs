/// <summary>
/// Four script categories; Other is listed first, so it is the default zero value.
/// </summary>
internal enum ScriptKind
{
	Other,
	FarEast,
	ComplexScript,
	Ascii
}
