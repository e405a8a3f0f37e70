/*
 * Plain storage for watermark shape styling: font, several colors, image bytes, text, angle, size,
 * position, hyperlink and description. Each value sits behind a getter and setter with no
 * validation. Font, fore, back, outline, shadow and border colors and the description have private
 * protected setters, so only derived classes in this assembly can set them. Any code in the
 * assembly can set the rest.
 */
using System.Drawing;

internal abstract class WatermarkStyleBase : IShapeStyle {
	private string fontName;
	/// <summary>
	/// Color is a struct, so every color field is Color.Empty until it is set.
	/// </summary>
	private Color foreColor;
	private Color backColor;
	private Color outlineColor;
	/// <summary>
	/// Only the array reference is stored. A caller that later changes the array it passed to
	/// SetImageData also changes what GetImageData returns.
	/// </summary>
	private byte[] imageData;
	private string text;
	/// <summary>
	/// The angle is stored as given, with no unit conversion or range normalisation.
	/// </summary>
	private double angle;
	/// <summary>
	/// Width, height, left and top are plain ints. Negative or zero values are kept as given.
	/// </summary>
	private int width;
	private int height;
	private int left;
	private int top;
	/// <summary>
	/// The reference fields (font name, text, hyperlink, description) are null until they are set.
	/// </summary>
	private string hyperlink;
	private string description;
	private Color shadowColor;
	private Color borderColor;
	private Color highlightColor;
	private Color gradientColor;
	
	internal string GetFontName() {
		return fontName;
	}
	
	private protected void SetFontName(string value) {
		fontName = value;
	}
	
	internal Color GetForeColor() {
		return foreColor;
	}
	
	private protected void SetForeColor(Color value) {
		foreColor = value;
	}
	
	internal Color GetBackColor() {
		return backColor;
	}
	
	private protected void SetBackColor(Color value) {
		backColor = value;
	}
	
	internal Color GetOutlineColor() {
		return outlineColor;
	}
	
	private protected void SetOutlineColor(Color value) {
		outlineColor = value;
	}
	
	internal byte[] GetImageData() {
		return imageData;
	}
	
	internal void SetImageData(byte[] value) {
		imageData = value;
	}
	
	internal string GetText() {
		return text;
	}
	
	internal void SetText(string value) {
		text = value;
	}
	
	internal double GetAngle() {
		return angle;
	}
	
	internal void SetAngle(double value) {
		angle = value;
	}
	
	internal int GetWidth() {
		return width;
	}
	
	internal void SetWidth(int value) {
		width = value;
	}
	
	internal int GetHeight() {
		return height;
	}
	
	internal void SetHeight(int value) {
		height = value;
	}
	
	internal int GetLeft() {
		return left;
	}
	
	internal void SetLeft(int value) {
		left = value;
	}
	
	internal int GetTop() {
		return top;
	}
	
	internal void SetTop(int value) {
		top = value;
	}
	
	internal string GetHyperlink() {
		return hyperlink;
	}
	
	internal void SetHyperlink(string value) {
		hyperlink = value;
	}
	
	internal string GetDescription() {
		return description;
	}
	
	private protected void SetDescription(string value) {
		description = value;
	}
	
	internal Color GetShadowColor() {
		return shadowColor;
	}
	
	private protected void SetShadowColor(Color value) {
		shadowColor = value;
	}
	
	internal Color GetBorderColor() {
		return borderColor;
	}
	
	private protected void SetBorderColor(Color value) {
		borderColor = value;
	}
	
	internal Color GetHighlightColor() {
		return highlightColor;
	}
	
	internal void SetHighlightColor(Color value) {
		highlightColor = value;
	}
	
	internal Color GetGradientColor() {
		return gradientColor;
	}
	
	internal void SetGradientColor(Color value) {
		gradientColor = value;
	}
}
