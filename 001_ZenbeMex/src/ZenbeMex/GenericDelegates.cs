/*
 * Declares a parameterless factory whose covariant result lets ValueFactory<string> serve as
 * ValueFactory<object>.
 */
namespace ZenbeMex
{
    internal delegate T ValueFactory<out T>();
}
