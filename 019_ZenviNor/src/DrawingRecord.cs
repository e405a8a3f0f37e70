/*
 * Holds the fields of one drawing: title, description, size, a 64-bit identifier, flags, an
 * extent, a style, raw payload and checksum bytes, and a list of child color tables. Each field
 * has a plain getter and setter pair. Setters store the given reference as is, so arrays and the
 * list are shared with the caller rather than copied.
 */
using System;
using System.Collections.Generic;
internal sealed class DrawingRecord {
	private System.String title;
	private Int32 width;
	private Int32 height;
	private UInt64 identifier;
	private Int32 flags;
	private FlaggedRecord extent;
	private SectionHeader style;
	private System.Byte[] payload;
	private System.Byte[] checksum;
	private System.String description;
	private System.Collections.Generic.List<ColorTable2> children;
	/// <summary>
	/// Starts with an empty child list, so GetChildren returns a usable list until SetChildren
	/// replaces it, including with null.
	/// </summary>
	public DrawingRecord(
	) {
		this.children = new System.Collections.Generic.List<ColorTable2>();
	}
	public System.String GetTitle() {
		return  this.title;
	}
	public void SetTitle(System.String value) {
		this.title = value;
	}
	public Int32 GetWidth() {
		return  this.width;
	}
	public void SetWidth(Int32 value) {
		this.width = value;
	}
	public Int32 GetHeight() {
		return  this.height;
	}
	public void SetHeight(Int32 value) {
		this.height = value;
	}
	public UInt64 GetIdentifier() {
		return  this.identifier;
	}
	public void SetIdentifier(UInt64 value) {
		this.identifier = value;
	}
	public Int32 GetFlags() {
		return  this.flags;
	}
	public void SetFlags(Int32 value) {
		this.flags = value;
	}
	public FlaggedRecord GetExtent() {
		return  this.extent;
	}
	public void SetExtent(FlaggedRecord value) {
		this.extent = value;
	}
	public SectionHeader GetStyle() {
		return  this.style;
	}
	public void SetStyle(SectionHeader value) {
		this.style = value;
	}
	public System.Byte[] GetPayload() {
		return  this.payload;
	}
	public void SetPayload(System.Byte[] value) {
		this.payload = value;
	}
	public System.Byte[] GetChecksum() {
		return  this.checksum;
	}
	public void SetChecksum(System.Byte[] value) {
		this.checksum = value;
	}
	public System.Collections.Generic.List<ColorTable2> GetChildren() {
		return  this.children;
	}
	/// <summary>
	/// Replaces the whole list. Later changes to the passed list show up here because only the
	/// reference is kept.
	/// </summary>
	public void SetChildren(System.Collections.Generic.List<ColorTable2> value) {
		this.children = value;
	}
	public System.String GetDescription() {
		return  this.description;
	}
	public void SetDescription(System.String value) {
		this.description = value;
	}
}
