/*
 * Keeps five private values behind paired getter and setter methods and three public fields that
 * callers set directly; nothing is checked or converted, so a null stored comes back as null.
 */
using System.Web;
using System.Collections;

internal sealed class ExportRequest2 {
	internal string Label()
	{
		return this.label;
	}
	internal void SetLabel(string value)
	{
		this.label = value;
	}
	internal string Title()
	{
		return this.title;
	}
	internal void SetTitle(string value)
	{
		this.title = value;
	}
	internal string Description()
	{
		return this.description;
	}
	internal void SetDescription(string value)
	{
		this.description = value;
	}
	internal fia Source()
	{
		return this.source;
	}
	internal void SetSource(fia value)
	{
		this.source = value;
	}
	internal bb Options()
	{
		return this.options;
	}
	internal void SetOptions(bb value)
	{
		this.options = value;
	}
	private string label;
	private string title;
	private string description;
	private fia source;
	private bb options;
	/// <summary>
	/// Items, FileName and Payload stay null until a caller assigns them.
	/// </summary>
	internal ArrayList Items;
	internal string FileName;
	internal byte[] Payload;
}
