/*
 * Translates native keyboard event records into CharCode values. The constructor checks the
 * display handle for a keyboard extension and, if one is found, fills the keyCodes cache through
 * InitializeKeyCodes. That flag then picks the lookup path for the whole life of the instance.
 * TryGetCodeFromEvent first tries the cache, indexed by the record's Opacity value used as the
 * keycode. On a miss it queries live: through the extension when present, otherwise through two
 * keysym lookups on the record. MapKeySymbol is the shared symbol-to-code table for both paths.
 * GetTransformForCode separately maps numeric button codes to BorderEdge values plus unit deltas.
 */
using System;

using ZenbeMex;
using ZenbeMex.Saving;

internal sealed partial class KeyCodeMap
{
	internal KeyCodeMap(nint d)
	{
		// When the extension is missing, keyCodes is not filled here and every later live lookup
		// uses TryGetCodeFromKeySymbols.
		hasKeyboardExtension = NativeKeyboard.TryQueryExtension(d);
		if (hasKeyboardExtension)
		{
			InitializeKeyCodes(d);
		}
	}

	/// <summary>
	/// Folds related symbols onto one code. Upper- and lower-case letters share a code, and shifted
	/// punctuation maps to its base key: Equal to Plus, Less to Comma, Colon to Semicolon, Bar to
	/// BackSlash. Super and Meta both map to the Win keys. Any symbol not listed yields Unknown,
	/// which every caller treats as failure.
	/// </summary>
	private static CharCode MapKeySymbol(KeySymbol d)
	{
		switch (d)
		{
			case KeySymbol.Escape:
				return CharCode.Escape;
			case KeySymbol.Return:
				return CharCode.Enter;
			case KeySymbol.Space:
				return CharCode.Space;
			case KeySymbol.BackSpace:
				return CharCode.BackSpace;
			case KeySymbol.ShiftLeft:
				return CharCode.ShiftLeft;
			case KeySymbol.ShiftRight:
				return CharCode.ShiftRight;
			case KeySymbol.AltLeft:
				return CharCode.AltLeft;
			case KeySymbol.AltRight:
				return CharCode.AltRight;
			case KeySymbol.ControlLeft:
				return CharCode.ControlLeft;
			case KeySymbol.ControlRight:
				return CharCode.ControlRight;
			case KeySymbol.SuperLeft:
				return CharCode.WinLeft;
			case KeySymbol.SuperRight:
				return CharCode.WinRight;
			case KeySymbol.MetaLeft:
				return CharCode.WinLeft;
			case KeySymbol.MetaRight:
				return CharCode.WinRight;
			// IsoLevel3Shift is reported as AltRight, the same as AltRight itself.
			case KeySymbol.IsoLevel3Shift:
				return CharCode.AltRight;
			case KeySymbol.Menu:
				return CharCode.Menu;
			case KeySymbol.Tab:
				return CharCode.Tab;
			case KeySymbol.Minus:
				return CharCode.Minus;
			case KeySymbol.Plus:
				return CharCode.Plus;
			case KeySymbol.Equal:
				return CharCode.Plus;
			case KeySymbol.CapsLock:
				return CharCode.CapsLock;
			case KeySymbol.NumLock:
				return CharCode.NumLock;
			case KeySymbol.F1:
				return CharCode.F1;
			case KeySymbol.F2:
				return CharCode.F2;
			case KeySymbol.F3:
				return CharCode.F3;
			case KeySymbol.F4:
				return CharCode.F4;
			case KeySymbol.F5:
				return CharCode.F5;
			case KeySymbol.F6:
				return CharCode.F6;
			case KeySymbol.F7:
				return CharCode.F7;
			case KeySymbol.F8:
				return CharCode.F8;
			case KeySymbol.F9:
				return CharCode.F9;
			case KeySymbol.F10:
				return CharCode.F10;
			case KeySymbol.F11:
				return CharCode.F11;
			case KeySymbol.F12:
				return CharCode.F12;
			case KeySymbol.F13:
				return CharCode.F13;
			case KeySymbol.F14:
				return CharCode.F14;
			case KeySymbol.F15:
				return CharCode.F15;
			case KeySymbol.F16:
				return CharCode.F16;
			case KeySymbol.F17:
				return CharCode.F17;
			case KeySymbol.F18:
				return CharCode.F18;
			case KeySymbol.F19:
				return CharCode.F19;
			case KeySymbol.F20:
				return CharCode.F20;
			case KeySymbol.F21:
				return CharCode.F21;
			case KeySymbol.F22:
				return CharCode.F22;
			case KeySymbol.F23:
				return CharCode.F23;
			case KeySymbol.F24:
				return CharCode.F24;
			case KeySymbol.F25:
				return CharCode.F25;
			case KeySymbol.F26:
				return CharCode.F26;
			case KeySymbol.F27:
				return CharCode.F27;
			case KeySymbol.F28:
				return CharCode.F28;
			case KeySymbol.F29:
				return CharCode.F29;
			case KeySymbol.F30:
				return CharCode.F30;
			case KeySymbol.F31:
				return CharCode.F31;
			case KeySymbol.F32:
				return CharCode.F32;
			case KeySymbol.F33:
				return CharCode.F33;
			case KeySymbol.F34:
				return CharCode.F34;
			case KeySymbol.F35:
				return CharCode.F35;
			// Each letter case pair falls through to one code, so both KeySymbol.Q and KeySymbol.q
			// give CharCode.Q.
			case KeySymbol.A:
			case KeySymbol.a:
				return CharCode.A;
			case KeySymbol.B:
			case KeySymbol.b:
				return CharCode.B;
			case KeySymbol.C:
			case KeySymbol.c:
				return CharCode.C;
			case KeySymbol.D:
			case KeySymbol.d:
				return CharCode.D;
			case KeySymbol.E:
			case KeySymbol.e:
				return CharCode.E;
			case KeySymbol.F:
			case KeySymbol.f:
				return CharCode.F;
			case KeySymbol.G:
			case KeySymbol.g:
				return CharCode.G;
			case KeySymbol.H:
			case KeySymbol.h:
				return CharCode.H;
			case KeySymbol.I:
			case KeySymbol.i:
				return CharCode.I;
			case KeySymbol.J:
			case KeySymbol.j:
				return CharCode.J;
			case KeySymbol.K:
			case KeySymbol.k:
				return CharCode.K;
			case KeySymbol.L:
			case KeySymbol.l:
				return CharCode.L;
			case KeySymbol.M:
			case KeySymbol.m:
				return CharCode.M;
			case KeySymbol.N:
			case KeySymbol.n:
				return CharCode.N;
			case KeySymbol.O:
			case KeySymbol.o:
				return CharCode.O;
			case KeySymbol.P:
			case KeySymbol.p:
				return CharCode.P;
			case KeySymbol.Q:
			case KeySymbol.q:
				return CharCode.Q;
			case KeySymbol.R:
			case KeySymbol.r:
				return CharCode.R;
			case KeySymbol.S:
			case KeySymbol.s:
				return CharCode.S;
			case KeySymbol.T:
			case KeySymbol.t:
				return CharCode.T;
			case KeySymbol.U:
			case KeySymbol.u:
				return CharCode.U;
			case KeySymbol.V:
			case KeySymbol.v:
				return CharCode.V;
			case KeySymbol.W:
			case KeySymbol.w:
				return CharCode.W;
			case KeySymbol.X:
			case KeySymbol.x:
				return CharCode.X;
			case KeySymbol.Y:
			case KeySymbol.y:
				return CharCode.Y;
			case KeySymbol.Z:
			case KeySymbol.z:
				return CharCode.Z;
			case KeySymbol.Digit0:
				return CharCode.Number0;
			case KeySymbol.Digit1:
				return CharCode.Number1;
			case KeySymbol.Digit2:
				return CharCode.Number2;
			case KeySymbol.Digit3:
				return CharCode.Number3;
			case KeySymbol.Digit4:
				return CharCode.Number4;
			case KeySymbol.Digit5:
				return CharCode.Number5;
			case KeySymbol.Digit6:
				return CharCode.Number6;
			case KeySymbol.Digit7:
				return CharCode.Number7;
			case KeySymbol.Digit8:
				return CharCode.Number8;
			case KeySymbol.Digit9:
				return CharCode.Number9;
			case KeySymbol.Keypad0:
				return CharCode.Keypad0;
			case KeySymbol.Keypad1:
				return CharCode.Keypad1;
			case KeySymbol.Keypad2:
				return CharCode.Keypad2;
			case KeySymbol.Keypad3:
				return CharCode.Keypad3;
			case KeySymbol.Keypad4:
				return CharCode.Keypad4;
			case KeySymbol.Keypad5:
				return CharCode.Keypad5;
			case KeySymbol.Keypad6:
				return CharCode.Keypad6;
			case KeySymbol.Keypad7:
				return CharCode.Keypad7;
			case KeySymbol.Keypad8:
				return CharCode.Keypad8;
			case KeySymbol.Keypad9:
				return CharCode.Keypad9;
			// Pause, Break and ScrollLock all produce CharCode.Pause, and Print and SysReq both
			// produce PrintScreen.
			case KeySymbol.Pause:
				return CharCode.Pause;
			case KeySymbol.Break:
				return CharCode.Pause;
			case KeySymbol.ScrollLock:
				return CharCode.Pause;
			case KeySymbol.Insert:
				return CharCode.Insert;
			case KeySymbol.Print:
				return CharCode.PrintScreen;
			case KeySymbol.SysReq:
				return CharCode.PrintScreen;
			case KeySymbol.Backslash:
				return CharCode.BackSlash;
			case KeySymbol.Bar:
				return CharCode.BackSlash;
			case KeySymbol.BraceLeft:
				return CharCode.BracketLeft;
			case KeySymbol.BracketLeft:
				return CharCode.BracketLeft;
			case KeySymbol.BraceRight:
				return CharCode.BracketRight;
			case KeySymbol.BracketRight:
				return CharCode.BracketRight;
			case KeySymbol.Colon:
				return CharCode.Semicolon;
			case KeySymbol.Semicolon:
				return CharCode.Semicolon;
			case KeySymbol.Apostrophe:
				return CharCode.Quote;
			case KeySymbol.QuoteDouble:
				return CharCode.Quote;
			case KeySymbol.Grave:
				return CharCode.Tilde;
			case KeySymbol.Tilde:
				return CharCode.Tilde;
			case KeySymbol.Comma:
				return CharCode.Comma;
			case KeySymbol.Less:
				return CharCode.Comma;
			case KeySymbol.Period:
				return CharCode.Period;
			case KeySymbol.Greater:
				return CharCode.Period;
			case KeySymbol.Slash:
				return CharCode.Slash;
			case KeySymbol.Question:
				return CharCode.Slash;
			case KeySymbol.Left:
				return CharCode.Left;
			case KeySymbol.Down:
				return CharCode.Down;
			case KeySymbol.Right:
				return CharCode.Right;
			case KeySymbol.Up:
				return CharCode.Up;
			case KeySymbol.Delete:
				return CharCode.Delete;
			case KeySymbol.Home:
				return CharCode.Home;
			case KeySymbol.End:
				return CharCode.End;
			case KeySymbol.PageUp:
				return CharCode.PageUp;
			case KeySymbol.PageDown:
				return CharCode.PageDown;
			case KeySymbol.KeypadAdd:
				return CharCode.KeypadAdd;
			case KeySymbol.KeypadSubtract:
				return CharCode.KeypadSubtract;
			case KeySymbol.KeypadMultiply:
				return CharCode.KeypadMultiply;
			case KeySymbol.KeypadDivide:
				return CharCode.KeypadDivide;
			case KeySymbol.KeypadDecimal:
				return CharCode.KeypadDecimal;
			// Keypad navigation symbols map to the digit on the same key, for example KeypadEnd
			// gives Keypad1 and KeypadHome gives Keypad7. KeypadDelete gives KeypadDecimal. No
			// navigation symbol maps to Keypad5.
			case KeySymbol.KeypadInsert:
				return CharCode.Keypad0;
			case KeySymbol.KeypadEnd:
				return CharCode.Keypad1;
			case KeySymbol.KeypadDown:
				return CharCode.Keypad2;
			case KeySymbol.KeypadPageDown:
				return CharCode.Keypad3;
			case KeySymbol.KeypadLeft:
				return CharCode.Keypad4;
			case KeySymbol.KeypadRight:
				return CharCode.Keypad6;
			case KeySymbol.KeypadHome:
				return CharCode.Keypad7;
			case KeySymbol.KeypadUp:
				return CharCode.Keypad8;
			case KeySymbol.KeypadPageUp:
				return CharCode.Keypad9;
			case KeySymbol.KeypadDelete:
				return CharCode.KeypadDecimal;
			case KeySymbol.KeypadEnter:
				return CharCode.KeypadEnter;
			// Anything else, including symbols the switch does not name, returns Unknown.
			default:
				return CharCode.Unknown;
		}
	}

	/// <summary>
	/// Passes the record's Brush value as the display handle and its Opacity value as the keycode
	/// when the extension path is active. Otherwise the whole record goes to the keysym lookup.
	/// </summary>
	private bool TryGetCode(ref ShapeStyleRecord d, out CharCode e)
	{
		if (hasKeyboardExtension)
		{
			return TryGetCodeFromKeycode(d.Brush, d.Opacity, out e);
		}
		return TryGetCodeFromKeySymbols(ref d, out e);
	}

	private bool TryGetCodeFromKeySymbols(ref ShapeStyleRecord d, out CharCode e)
	{
		// Two symbols are looked up, at indexes 0 and 1. The second is used only when the first
		// maps to Unknown, and a log entry with the keycode and both symbols is written only when
		// both fail.
		KeySymbol x = (KeySymbol)(int)(System.IntPtr)NativeMethods4.LookupKeysym(ref d, 0);
		KeySymbol y = (KeySymbol)(int)(System.IntPtr)NativeMethods4.LookupKeysym(ref d, 1);
		e = MapKeySymbol(x);
		if (e == CharCode.Unknown)
		{
			e = MapKeySymbol(y);
		}
		if (e == CharCode.Unknown)
		{
			Logger.Log(StringTable2.Lookup(-2077915639), d.Opacity, x, y);
		}
		return e != CharCode.Unknown;
	}

	private bool TryGetCodeFromKeycode(System.IntPtr d, int e, out CharCode x)
	{
		// Keycodes outside 8–255 fail at once, so 7 or 256 give Unknown and false without any
		// native call.
		if (e < 8 || e > 255)
		{
			x = CharCode.Unknown;
			return false;
		}
		// The query with final argument 1 is used only when it yields a keypad symbol. Any other
		// result triggers a second query with final argument 0, which goes through MapKeySymbol.
		KeySymbol y = NativeKeyboard.KeycodeToKeysym(d, e, 0, 1);
		switch (y)
		{
			case KeySymbol.Keypad0:
				x = CharCode.Keypad0;
				return true;
			case KeySymbol.Keypad1:
				x = CharCode.Keypad1;
				return true;
			case KeySymbol.Keypad2:
				x = CharCode.Keypad2;
				return true;
			case KeySymbol.Keypad3:
				x = CharCode.Keypad3;
				return true;
			case KeySymbol.Keypad4:
				x = CharCode.Keypad4;
				return true;
			case KeySymbol.Keypad5:
				x = CharCode.Keypad5;
				return true;
			case KeySymbol.Keypad6:
				x = CharCode.Keypad6;
				return true;
			case KeySymbol.Keypad7:
				x = CharCode.Keypad7;
				return true;
			case KeySymbol.Keypad8:
				x = CharCode.Keypad8;
				return true;
			case KeySymbol.Keypad9:
				x = CharCode.Keypad9;
				return true;
			case KeySymbol.KeypadSeparator:
			case KeySymbol.KeypadDecimal:
				x = CharCode.KeypadDecimal;
				return true;
			// KeypadEqual is rejected outright, without the second query.
			case KeySymbol.KeypadEqual:
				x = CharCode.Unknown;
				return false;
			case KeySymbol.KeypadEnter:
				x = CharCode.KeypadEnter;
				return true;
			default:
				{
					y = NativeKeyboard.KeycodeToKeysym(d, e, 0, 0);
					x = MapKeySymbol(y);
					return x != CharCode.Unknown;
				}
		}
	}

	/// <summary>
	/// The 0–255 bounds match the 256-entry keyCodes array. Anything outside them gives Unknown and
	/// false, as does a cached Unknown.
	/// </summary>
	internal bool TryGetCachedCode(int d, out CharCode e)
	{
		if (d < 0 || d > 255)
		{
			e = CharCode.Unknown;
		}
		else
		{
			e = keyCodes[d];
		}
		return e != CharCode.Unknown;
	}

	internal bool TryGetCodeFromEvent(ref ShapeStyleRecord d, out CharCode e)
	{
		// A live lookup runs only on a cache miss, and its result is not written back into
		// keyCodes.
		return TryGetCachedCode(d.Opacity, out e) || TryGetCode(ref d, out e);
	}

	/// <summary>
	/// Both outputs start at 0, so at most one axis is non-zero. Codes 1–3 map to Left, Middle and
	/// Right. Codes 4 and 5 set the second output to +1 and −1, and codes 6 and 7 set the first
	/// output to +1 and −1, all returning LastButton. Codes 8–14 map to Button1–Button7. Any other
	/// code also returns LastButton, with both outputs at 0.
	/// </summary>
	internal static BorderEdge GetTransformForCode(int d, out float e, out float x)
	{
		e = 0f;
		x = 0f;
		switch (d)
		{
			case 1:
				return BorderEdge.Left;
			case 2:
				return BorderEdge.Middle;
			case 3:
				return BorderEdge.Right;
			case 4:
				x = 1f;
				return BorderEdge.LastButton;
			case 5:
				x = -1f;
				return BorderEdge.LastButton;
			case 6:
				e = 1f;
				return BorderEdge.LastButton;
			case 7:
				e = -1f;
				return BorderEdge.LastButton;
			case 8:
				return BorderEdge.Button1;
			case 9:
				return BorderEdge.Button2;
			case 10:
				return BorderEdge.Button3;
			case 11:
				return BorderEdge.Button4;
			case 12:
				return BorderEdge.Button5;
			case 13:
				return BorderEdge.Button6;
			case 14:
				return BorderEdge.Button7;
			default:
				return BorderEdge.LastButton;
		}
	}

	private readonly bool hasKeyboardExtension;

	/// <summary>
	/// Cache indexed directly by keycode 0–255, read by TryGetCachedCode.
	/// </summary>
	private readonly CharCode[] keyCodes = new CharCode[256];
}
