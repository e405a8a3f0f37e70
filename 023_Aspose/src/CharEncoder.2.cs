internal sealed partial class CharEncoder
{
}
