/*
 * Accepts items of T. Because T is contravariant, a consumer of a base type also serves derived
 * types.
 */
#nullable disable
internal interface IConsumer<in T>
{
  void Apply(T item);
}
