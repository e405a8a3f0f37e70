/*
 * Three kinds with explicit values: None is 0, Font is 1 and Image is 2.
 */
using ZenbeMex.Fields;

internal enum ResourceKind2
{
    None = 0,

    Font = 1,

    Image = 2
}
