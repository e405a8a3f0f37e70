/// <summary>
/// Value 0 means left-to-right, while values 1 and 8 sit in separate bits, so they can be OR-ed
/// together.
/// </summary>
enum TextLayoutFlags: uint
{

    LAYOUT_LTR = 0,

    LAYOUT_RTL = 1,

    LAYOUT_BITMAPORIENTATIONPRESERVED = 8
}
