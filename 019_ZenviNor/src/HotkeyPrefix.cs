/// <summary>
/// Three int-backed modes: HotkeyPrefixNone is 0, Show is 1, Hide is 2.
/// </summary>
internal enum HotkeyPrefix:int{HotkeyPrefixNone,HotkeyPrefixShow,HotkeyPrefixHide,}
