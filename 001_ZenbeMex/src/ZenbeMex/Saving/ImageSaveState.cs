/*
 * Keeps the current graphics state while drawing. Text settings live in a TextState and drawing
 * settings (transform, colors, opacity, line style, clip) live in a DrawingState, and each getter
 * or setter forwards to whichever one is current. Color spaces, rotation and the rotation matrix
 * are fields of this object itself. Save pushes states built from the current text and drawing
 * states, and Restore pops them back, so color spaces and rotation are not affected by save and
 * restore.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Shaping;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenbeMex.Saving;

internal sealed class ImageSaveState
{
	private readonly Stack<DrawingState> drawingStack;

	private readonly Stack<TextState> textStack;

	private DrawingState drawing;

	private TextState text;

	private TransformMatrix rotationMatrix;

	private ColorSpace fillColorSpace;

	private ColorSpace strokeColorSpace;

	private int rotation;

	internal ImageSaveState(int rotate = 0)
	{
		// SetRotation must run before InitRotationMatrix, because that method switches on the
		// stored rotation.
		SetRotation(rotate);
		InitRotationMatrix();
		drawingStack = new Stack<DrawingState>();
		textStack = new Stack<TextState>();
		drawing = new DrawingState();
		text = new TextState();
		// Both color spaces start as DeviceColorSpace(8, null) until a caller replaces them.
		SetStrokeColorSpace(new DeviceColorSpace(8, null));
		SetFillColorSpace(new DeviceColorSpace(8, null));
	}

	/// <summary>
	/// Matrices for the three quarter turns are built once as static fields and shared by every
	/// instance that InitRotationMatrix assigns them to.
	/// </summary>
	private static readonly TransformMatrix s_90DegMatrix = CreateRotationMatrix(90);

	private static readonly TransformMatrix s_180DegMatrix = CreateRotationMatrix(180);

	private static readonly TransformMatrix s_270DegMatrix = CreateRotationMatrix(270);

	internal TransformMatrix GetRotationMatrix()
	{
		return rotationMatrix;
	}

	private void SetRotationMatrix(TransformMatrix value)
	{
		rotationMatrix = value;
	}

	internal float GetCharSpacing()
	{
		return text.GetCharSpacing();
	}

	internal void SetCharSpacing(float value)
	{
		text.SetCharSpacing(value);
	}

	internal float GetWordSpacing()
	{
		return text.GetWordSpacing();
	}

	internal void SetWordSpacing(float value)
	{
		text.SetWordSpacing(value);
	}

	internal float GetHorizontalScaling()
	{
		return text.GetHorizontalScaling();
	}

	internal void SetHorizontalScaling(float value)
	{
		text.SetHorizontalScaling(value);
	}

	internal float GetLeading()
	{
		return text.GetLeading();
	}

	internal void SetLeading(float value)
	{
		text.SetLeading(value);
	}

	internal float GetFontSize()
	{
		return text.GetFontSize();
	}

	internal void SetFontSize(float value)
	{
		text.SetFontSize(value);
	}

	internal float GetRise()
	{
		return text.GetRise();
	}

	internal void SetRise(float value)
	{
		text.SetRise(value);
	}

	internal TextRenderMode GetRenderMode()
	{
		return text.GetRenderMode();
	}

	internal void SetRenderMode(TextRenderMode value)
	{
		text.SetRenderMode(value);
	}

	internal TransformMatrix GetTransformation()
	{
		return drawing.GetTransformation();
	}

	internal void SetTransformation(TransformMatrix value)
	{
		drawing.SetTransformation(value);
	}

	internal ArgbColor GetFillColor()
	{
		return drawing.GetFillColor();
	}

	internal void SetFillColor(ArgbColor value)
	{
		drawing.SetFillColor(value);
	}

	internal float GetFillOpacity()
	{
		return drawing.GetFillOpacity();
	}

	internal void SetFillOpacity(float value)
	{
		drawing.SetFillOpacity(value);
	}

	internal ArgbColor GetEffectiveFillColor()
	{
		// A fill color whose own alpha is not 255 is returned unchanged. Only a fully opaque color
		// takes its alpha from the fill opacity. The cast truncates, so opacity 0.5 gives 127.5
		// and then 127, and opaque red becomes (127, 255, 0, 0).
		byte alpha = (byte)(255f * GetFillOpacity());
		if (GetFillColor().A() != 255)
		{
			return GetFillColor();
		}
		return new ArgbColor(alpha, GetFillColor().R(), GetFillColor().G(), GetFillColor().B());
	}

	internal ArgbColor GetStrokeColor()
	{
		return drawing.GetStrokeColor();
	}

	internal void SetStrokeColor(ArgbColor value)
	{
		drawing.SetStrokeColor(value);
	}

	internal float GetStrokeOpacity()
	{
		return drawing.GetStrokeOpacity();
	}

	internal void SetStrokeOpacity(float value)
	{
		drawing.SetStrokeOpacity(value);
	}

	internal byte GetStrokeAlpha()
	{
		// The cast truncates rather than rounds: opacity 1 gives 255, but 0.999 gives 254.
		return (byte)(255f * GetStrokeOpacity());
	}

	internal byte GetFillAlpha()
	{
		return (byte)(255f * GetFillOpacity());
	}

	internal ArgbColor GetEffectiveStrokeColor()
	{
		// Follows the same rule as GetEffectiveFillColor, using the stroke color and stroke
		// opacity.
		byte alpha = (byte)(255f * GetStrokeOpacity());
		if (GetStrokeColor().A() != 255)
		{
			return GetStrokeColor();
		}
		return new ArgbColor(alpha, GetStrokeColor().R(), GetStrokeColor().G(), GetStrokeColor().B());
	}

	internal float GetLineWidth()
	{
		return drawing.GetLineWidth();
	}

	internal void SetLineWidth(float value)
	{
		drawing.SetLineWidth(value);
	}

	internal LineCap GetLineCap()
	{
		return drawing.GetLineCap();
	}

	internal void SetLineCap(LineCap value)
	{
		drawing.SetLineCap(value);
	}

	internal float[] GetDashPattern()
	{
		return drawing.GetDashPattern();
	}

	internal void SetDashPattern(float[] value)
	{
		drawing.SetDashPattern(value);
	}

	internal float GetDashOffset()
	{
		return drawing.GetDashOffset();
	}

	internal void SetDashOffset(float value)
	{
		drawing.SetDashOffset(value);
	}

	internal LineJoin GetLineJoin()
	{
		return drawing.GetLineJoin();
	}

	internal void SetLineJoin(LineJoin value)
	{
		drawing.SetLineJoin(value);
	}

	internal RectangleF GetClipRect()
	{
		return drawing.GetClipRect();
	}

	internal void SetClipRect(RectangleF value)
	{
		drawing.SetClipRect(value);
	}

	internal ColorSpace GetFillColorSpace()
	{
		return fillColorSpace;
	}

	internal void SetFillColorSpace(ColorSpace value)
	{
		fillColorSpace = value;
	}

	internal ColorSpace GetStrokeColorSpace()
	{
		return strokeColorSpace;
	}

	internal void SetStrokeColorSpace(ColorSpace value)
	{
		strokeColorSpace = value;
	}

	internal int GetRotation()
	{
		return rotation;
	}

	internal void SetRotation(int value)
	{
		rotation = value;
	}

	/// <summary>
	/// Each Save pushes onto both stacks, so the two stacks always have the same depth, and a later
	/// Restore puts back both the text and drawing settings.
	/// </summary>
	internal void Save()
	{
		textStack.Push(new TextState(text));
		drawingStack.Push(new DrawingState(drawing));
	}

	internal void Restore()
	{
		// When nothing has been saved, Restore leaves the current states as they are instead of
		// throwing.
		if (textStack.Count > 0)
		{
			text = textStack.Pop();
		}
		if (drawingStack.Count > 0)
		{
			drawing = drawingStack.Pop();
		}
	}

	private static TransformMatrix CreateRotationMatrix(int degrees)
	{
		// The angle is negated, and both cos and sin are rounded to two decimals so that quarter
		// turns give exact 0 and ±1. For 90 degrees, cos(-π/2) is about 6e-17 and rounds to 0, and
		// sin is -1, which gives the matrix (0, -1, 1, 0, 0, 0).
		double radians = degrees * Math.PI / 180d;
		float cos = (float)Math.Round(Math.Cos(-radians), 2);
		float sin = (float)Math.Round(Math.Sin(-radians), 2);
		return new TransformMatrix(cos, sin, -sin, cos, 0f, 0f);
	}

	private void InitRotationMatrix()
	{
		int num = GetRotation();
		TransformMatrix m;
		switch (num)
		{
		case 0:
			m = new TransformMatrix();
			break;
		case 90:
			m = s_90DegMatrix;
			break;
		case 180:
			m = s_180DegMatrix;
			break;
		case 270:
			m = s_270DegMatrix;
			break;
		// Any rotation other than 0, 90, 180 or 270 keeps the matrix already stored. At
		// construction time that is still the field's default value.
		default:
			m = GetRotationMatrix();
			break;
		}
		SetRotationMatrix(m);
	}
}
