/*
 * Declares Hbb as a sealed class with no members, state or behavior.
 */
namespace ZenbeMex
{
    sealed class Hbb
    {
    }
}
