/*
 * Exposes a single string name through GetName for implementers.
 */
#nullable disable
internal interface INamed
{
  string GetName();
}
