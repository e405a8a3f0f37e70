/*
 * Abstract, cloneable settings item built on ItemBase. It declares enabled and visible state,
 * title, width, a SetSize that takes width and height, level, tag, key, comment and a
 * NumberStyleBase fill, and it redeclares Target as abstract.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

internal abstract class SettingsBase2 : ItemBase, ICloneable
{
	internal abstract bool Enabled();

	/// <summary>
	/// Visible and IsHidden are separate abstract members, and nothing declared here links their
	/// values.
	/// </summary>
	internal abstract bool Visible();

	internal abstract void SetEnabled(bool enabled);

	internal abstract string Title();

	internal abstract void SetTitle(string title);

	internal abstract int Width();

	internal abstract void SetWidth(int width);

	internal abstract int Level();

	internal abstract void SetLevel(int level);

	internal abstract object Tag();

	internal abstract void SetTag(object tag);

	[SpecialName]
	internal abstract override IShapeStyle Target();

	[SpecialName]
	internal abstract override void SetTarget(IShapeStyle target);

	internal abstract void SetSize(int width, int height);

	/// <summary>
	/// Public because it implements ICloneable.Clone, which is also why it returns object.
	/// </summary>
	public abstract object Clone();

	internal abstract bool IsHidden();

	internal abstract void SetVisible(bool visible);

	internal abstract string Key();

	internal abstract void SetKey(string key);

	internal abstract string Comment();

	internal abstract void SetComment(string comment);

	internal abstract NumberStyleBase Fill();

	internal abstract void SetFill(NumberStyleBase fill);
}
