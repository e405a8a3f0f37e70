// Load options of the ZenbeMex API under their short name: the options of ZenbeMex.Loading.
namespace ZenbeMex
{
    public class LoadOptions : Loading.LoadOptions
    {
    }
}
