/*
 * Gives its serializer base four fixed long values as the default arguments.
 */
using System.Collections.Generic;

#nullable disable
internal sealed class SignatureIds : SerializerBase<SignatureIds>
{
  protected override long[] GetDefaultArguments() => new List<long>()
  {
    1552265383011598738L,
    4590523246045351972L,
    3405699399890991576L,
    6805410556442422415L
  }.ToArray();
}
