namespace ZenbeMex.Drawing
{
}
