/*
 * Maps one object to another object through a single delegate call.
 */
#nullable disable
internal delegate object Transformer(object value);
