/*
 * Declares a sealed subclass of Eaa that adds no members.
 */
namespace ZenbeMex
{
    internal sealed class Kaa : Eaa
    {
    }
}
