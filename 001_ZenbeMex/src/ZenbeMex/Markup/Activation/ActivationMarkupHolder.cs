/*
 * Declares an empty internal sealed class that has no fields, methods or behavior.
 */
namespace ZenbeMex.Markup.Activation;

internal sealed class ActivationMarkupHolder
{
}
