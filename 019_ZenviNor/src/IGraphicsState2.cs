/*
 * Large mutable state holder for a graphical element. It has lifecycle callbacks for attach,
 * detach, layout, render and invalidate, and a dirty check. Most members are getter and setter
 * pairs covering anchor, brush, opacity, font, scale, transform, offsets, padding, margins,
 * children, effects, and the start, corner and end bindings. CopyFrom takes another instance of
 * this same interface, so state can be copied from one implementation to another.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

internal interface IGraphicsState2
{
	void OnAttached();

	void OnDetached();

	bool GetIsDirty();

	void OnLayout();

	void OnRender();

	void OnInvalidate();

	object GetTag();

	void CopyFrom(IGraphicsState2 value);

	Color5 GetAnchor();

	void SetAnchor(Color5 value);

	Color5 GetBrushColor();

	/// <summary>
	/// SetBrush is overloaded: this overload takes a Color5 and pairs with GetBrushColor, while the
	/// later overload takes a FontGlyph.
	/// </summary>
	void SetBrush(Color5 value);

	ColorModel3 GetSource();

	void SetSource(ColorModel3 value);

	/// <summary>
	/// GetBlendMode and GetState both return ClipFlag, so the compiler will not catch a mix-up
	/// between them.
	/// </summary>
	ClipFlag GetBlendMode();

	void SetBlendMode(ClipFlag value);

	ChannelMode2 GetTransform();

	void SetTransform(ChannelMode2 value);

	EncodedName GetMaterial();

	void SetMaterial(EncodedName value);

	float GetOpacity();

	void SetOpacity(float value);

	CurveSettings GetFont();

	void SetFont(CurveSettings value);

	float GetScale();

	void SetScale(float value);

	CadEnumValue GetMask();

	void SetMask(CadEnumValue value);

	int GetIndex();

	void SetIndex(int value);

	Offset2D GetOffset();

	void SetOffset(Offset2D value);

	RawRecord GetParent();

	void SetParent(RawRecord value);

	ColorTableBase GetController();

	void SetController(ColorTableBase value);

	int GetCount();

	void SetCount(int value);

	bool GetIsVisible();

	void SetIsVisible(bool value);

	Offset2D GetPadding();

	void SetPadding(Offset2D value);

	/// <summary>
	/// Children are keyed by int, but FindChild returns a RasterItem rather than the BitmapMask
	/// stored in this dictionary.
	/// </summary>
	IDictionary<int, BitmapMask> GetChildren();

	void SetChildren(IDictionary<int, BitmapMask> value);

	RasterItem FindChild(int index);

	bool GetIsLocked();

	void SetIsLocked(bool value);

	int GetPriority();

	void SetPriority(int value);

	ViewTransform GetEffects();

	void SetEffects(ViewTransform value);

	void ResetEffects();

	ClipFlag GetState();

	void SetState(ClipFlag value);

	FontGlyph GetBrush();

	/// <summary>
	/// This second SetBrush overload pairs with GetBrush, and the argument's static type decides
	/// which overload runs.
	/// </summary>
	void SetBrush(FontGlyph value);

	float GetThickness();

	void SetThickness(float value);

	Offset2D GetRatio();

	void SetRatio(Offset2D value);

	Offset2D GetInset();

	void SetInset(Offset2D value);

	ModeCode GetStyle();

	void SetStyle(ModeCode value);

	float GetRadius();

	void SetRadius(float value);

	ColorMode3 GetKind();

	void SetKind(ColorMode3 value);

	aaze GetQuality();

	void SetQuality(aaze value);

	Offset2D GetMargin();

	/// <summary>
	/// The flags are written as a BitVector32 through SetFlags but read back here only as a single
	/// bool.
	/// </summary>
	bool AnyFlagSet();

	void SetFlags(BitVector32 value);

	void SetMargin(Offset2D value);

	ChannelKind3 GetAlignment();

	void SetAlignment(ChannelKind3 value);

	ObjectHandle2 GetDirection();

	void SetDirection(ObjectHandle2 value);

	BindingState GetStart();

	void SetStart(BindingState value);

	BindingState GetCorner();

	void SetCorner(BindingState value);

	BindingState GetEnd();

	void SetEnd(BindingState value);
}
