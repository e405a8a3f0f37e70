/*
 * Translates scan-code key identifiers and modifier-state flags into KeyCode and KeyModifiers
 * values. MapKind is one large switch: most keys map one to one, a few map many to one, and any
 * unlisted code gives KeyCode.None. MapEdges copies only the Alt, Control and Shift bits into the
 * matching KeyModifiers flags. Both methods are static and keep no state, so they can be called in
 * any order and from any caller without setup.
 */
using System;

internal sealed class ValueConverter2
{
    /// <summary>
    /// Escape, letters, function keys F1 to F24, Tab, CapsLock, Space, navigation keys and arrows
    /// map to the KeyCode member of the same name. The comments below cover the cases where the
    /// names differ.
    /// </summary>
    public static KeyCode MapKind(ScanCode scanCode)
    {
        switch (scanCode)
        {
            case ScanCode.Escape:
                return KeyCode.Escape;
            case ScanCode.F1:
                return KeyCode.F1;
            case ScanCode.F2:
                return KeyCode.F2;
            case ScanCode.F3:
                return KeyCode.F3;
            case ScanCode.F4:
                return KeyCode.F4;
            case ScanCode.F5:
                return KeyCode.F5;
            case ScanCode.F6:
                return KeyCode.F6;
            case ScanCode.F7:
                return KeyCode.F7;
            case ScanCode.F8:
                return KeyCode.F8;
            case ScanCode.F9:
                return KeyCode.F9;
            case ScanCode.F10:
                return KeyCode.F10;
            case ScanCode.F11:
                return KeyCode.F11;
            case ScanCode.F12:
                return KeyCode.F12;
            case ScanCode.F13:
                return KeyCode.F13;
            case ScanCode.F14:
                return KeyCode.F14;
            case ScanCode.F15:
                return KeyCode.F15;
            case ScanCode.F16:
                return KeyCode.F16;
            case ScanCode.F17:
                return KeyCode.F17;
            case ScanCode.F18:
                return KeyCode.F18;
            case ScanCode.F19:
                return KeyCode.F19;
            case ScanCode.F20:
                return KeyCode.F20;
            case ScanCode.F21:
                return KeyCode.F21;
            case ScanCode.F22:
                return KeyCode.F22;
            case ScanCode.F23:
                return KeyCode.F23;
            case ScanCode.F24:
                return KeyCode.F24;
            // Num0 to Num9 go to D0 to D9. The Keypad0 to Keypad9 codes further down stay separate
            // and go to NumPad0 to NumPad9, so the two sets of digits are never merged.
            case ScanCode.Num0:
                return KeyCode.D0;
            case ScanCode.Num1:
                return KeyCode.D1;
            case ScanCode.Num2:
                return KeyCode.D2;
            case ScanCode.Num3:
                return KeyCode.D3;
            case ScanCode.Num4:
                return KeyCode.D4;
            case ScanCode.Num5:
                return KeyCode.D5;
            case ScanCode.Num6:
                return KeyCode.D6;
            case ScanCode.Num7:
                return KeyCode.D7;
            case ScanCode.Num8:
                return KeyCode.D8;
            case ScanCode.Num9:
                return KeyCode.D9;
            case ScanCode.A:
                return KeyCode.A;
            case ScanCode.B:
                return KeyCode.B;
            case ScanCode.C:
                return KeyCode.C;
            case ScanCode.D:
                return KeyCode.D;
            case ScanCode.E:
                return KeyCode.E;
            case ScanCode.F:
                return KeyCode.F;
            case ScanCode.G:
                return KeyCode.G;
            case ScanCode.H:
                return KeyCode.H;
            case ScanCode.I:
                return KeyCode.I;
            case ScanCode.J:
                return KeyCode.J;
            case ScanCode.K:
                return KeyCode.K;
            case ScanCode.L:
                return KeyCode.L;
            case ScanCode.M:
                return KeyCode.M;
            case ScanCode.N:
                return KeyCode.N;
            case ScanCode.O:
                return KeyCode.O;
            case ScanCode.P:
                return KeyCode.P;
            case ScanCode.Q:
                return KeyCode.Q;
            case ScanCode.R:
                return KeyCode.R;
            case ScanCode.S:
                return KeyCode.S;
            case ScanCode.T:
                return KeyCode.T;
            case ScanCode.U:
                return KeyCode.U;
            case ScanCode.V:
                return KeyCode.V;
            case ScanCode.W:
                return KeyCode.W;
            case ScanCode.X:
                return KeyCode.X;
            case ScanCode.Y:
                return KeyCode.Y;
            case ScanCode.Z:
                return KeyCode.Z;
            case ScanCode.Tab:
                return KeyCode.Tab;
            case ScanCode.CapsLock:
                return KeyCode.CapsLock;
            // Left and right Ctrl, Shift and Alt stay distinct. LeftGui and RightGui become
            // LeftWin and RightWin.
            case ScanCode.LeftCtrl:
                return KeyCode.LeftCtrl;
            case ScanCode.LeftShift:
                return KeyCode.LeftShift;
            case ScanCode.LeftAlt:
                return KeyCode.LeftAlt;
            // Menu here and Application below both give KeyCode.Apps, so the result cannot tell
            // those two scan codes apart.
            case ScanCode.Menu:
                return KeyCode.Apps;
            case ScanCode.LeftGui:
                return KeyCode.LeftWin;
            case ScanCode.RightGui:
                return KeyCode.RightWin;
            case ScanCode.Space:
                return KeyCode.Space;
            case ScanCode.RightAlt:
                return KeyCode.RightAlt;
            case ScanCode.Application:
                return KeyCode.Apps;
            case ScanCode.RightCtrl:
                return KeyCode.RightCtrl;
            case ScanCode.RightShift:
                return KeyCode.RightShift;
            // Return becomes Enter and Backspace becomes Back. KeypadEnter further down gets its
            // own NumPadEnter code instead of Enter.
            case ScanCode.Return:
                return KeyCode.Enter;
            case ScanCode.Backspace:
                return KeyCode.Back;
            // Punctuation keys map to Oem codes. Some of these are named after the other symbol on
            // the same key: Slash to OemQuestion, Grave to OemTilde and Equals to OemPlus.
            case ScanCode.Semicolon:
                return KeyCode.OemSemicolon;
            case ScanCode.Slash:
                return KeyCode.OemQuestion;
            case ScanCode.Grave:
                return KeyCode.OemTilde;
            case ScanCode.LeftBracket:
                return KeyCode.OemOpenBrackets;
            case ScanCode.Backslash:
                return KeyCode.OemBackslash;
            case ScanCode.RightBracket:
                return KeyCode.OemCloseBrackets;
            case ScanCode.Apostrophe:
                return KeyCode.OemQuotes;
            case ScanCode.Equals:
                return KeyCode.OemPlus;
            case ScanCode.Comma:
                return KeyCode.OemComma;
            case ScanCode.Minus:
                return KeyCode.OemMinus;
            case ScanCode.Period:
                return KeyCode.OemPeriod;
            case ScanCode.Home:
                return KeyCode.Home;
            case ScanCode.End:
                return KeyCode.End;
            case ScanCode.Delete:
                return KeyCode.Delete;
            case ScanCode.PageUp:
                return KeyCode.PageUp;
            case ScanCode.PageDown:
                return KeyCode.PageDown;
            case ScanCode.Pause:
                return KeyCode.Pause;
            // NumLockClear is shortened to NumLock and ScrollLock to Scroll. PrintScreen, Pause,
            // Clear, Insert and Sleep keep their names.
            case ScanCode.NumLockClear:
                return KeyCode.NumLock;
            case ScanCode.ScrollLock:
                return KeyCode.Scroll;
            case ScanCode.PrintScreen:
                return KeyCode.PrintScreen;
            case ScanCode.Clear:
                return KeyCode.Clear;
            case ScanCode.Insert:
                return KeyCode.Insert;
            case ScanCode.Sleep:
                return KeyCode.Sleep;
            case ScanCode.Keypad0:
                return KeyCode.NumPad0;
            case ScanCode.Keypad1:
                return KeyCode.NumPad1;
            case ScanCode.Keypad2:
                return KeyCode.NumPad2;
            case ScanCode.Keypad3:
                return KeyCode.NumPad3;
            case ScanCode.Keypad4:
                return KeyCode.NumPad4;
            case ScanCode.Keypad5:
                return KeyCode.NumPad5;
            case ScanCode.Keypad6:
                return KeyCode.NumPad6;
            case ScanCode.Keypad7:
                return KeyCode.NumPad7;
            case ScanCode.Keypad8:
                return KeyCode.NumPad8;
            case ScanCode.Keypad9:
                return KeyCode.NumPad9;
            // The keypad operator keys drop the keypad prefix: KeypadDecimal to Decimal,
            // KeypadPlus to Add, KeypadMinus to Subtract, KeypadDivide to Divide and
            // KeypadMultiply to Multiply.
            case ScanCode.KeypadDecimal:
                return KeyCode.Decimal;
            case ScanCode.KeypadPlus:
                return KeyCode.Add;
            case ScanCode.KeypadMinus:
                return KeyCode.Subtract;
            case ScanCode.KeypadDivide:
                return KeyCode.Divide;
            case ScanCode.KeypadMultiply:
                return KeyCode.Multiply;
            case ScanCode.KeypadEnter:
                return KeyCode.NumPadEnter;
            case ScanCode.Up:
                return KeyCode.Up;
            case ScanCode.Down:
                return KeyCode.Down;
            case ScanCode.Left:
                return KeyCode.Left;
            case ScanCode.Right:
                return KeyCode.Right;
            // Any scan code not listed gives KeyCode.None instead of an exception, so callers can
            // treat None as an unmapped key.
            default:
                return KeyCode.None;
        }
    }

    /// <summary>
    /// Builds the result by OR-ing in one KeyModifiers flag for each matching bit of state. Bits
    /// other than Alt, Control and Shift are ignored. For example, a state with Shift and Control
    /// set returns Control | Shift.
    /// </summary>
    public static KeyModifiers MapEdges(KeyModifierState state)
    {
        // Starting from None makes an empty state return None.
        KeyModifiers modifiers = KeyModifiers.None;
        // Each test masks a single bit and checks for a nonzero result, so the flag is set
        // whatever other bits the state holds.
        modifiers |= ((state & KeyModifierState.Alt) != 0) ? KeyModifiers.Alt : KeyModifiers.None;
        modifiers |= ((state & KeyModifierState.Control) != 0) ? KeyModifiers.Control : KeyModifiers.None;
        modifiers |= ((state & KeyModifierState.Shift) != 0) ? KeyModifiers.Shift : KeyModifiers.None;
        return modifiers;
    }
}
