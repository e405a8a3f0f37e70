/*
 * Wraps an IValueFactory chosen at construction and forwards GetValue and ReadFrom to it. Given a
 * name, CodecRegistry builds the inner factory. Given a key, the key's scheme decides: the primary
 * scheme evaluates a BinaryExpression2 over two certificates taken from the node, the null scheme
 * uses an EmptyReader, and any other scheme throws ArgumentException naming the key id.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ResourceReference2 : IValueFactory
{
  private string name;
  private IValueFactory inner;

  public ResourceReference2(string name, ICipherParameters parameters)
  {
    this.name = name;
    this.inner = CodecRegistry.CreateDecoder(name, parameters);
  }

  public ResourceReference2(ResourceKey2 key, ICipherParameters parameters)
    : this(key, (NodeBase2) null, parameters)
  {
  }

  public ResourceReference2(ResourceKey2 key, NodeBase2 node, ICipherParameters parameters)
  {
    this.name = key.GetId();
    if (key.Matches(Algorithms.PrimaryScheme))
    {
      ExpressionPair pair = ExpressionPair.FromObject((object) node);
      // When the second certificate matches ChainMarker, the second entry's intermediate is
      // wrapped as a CertificateChain, and that chain's certificate becomes the second operand.
      if (pair.Second().GetCertificate().Matches(Algorithms.ChainMarker))
      {
        CertificateChain chain = CertificateChain.Wrap(pair.Second().GetIntermediate());
        this.inner = (IValueFactory) new BinaryExpression2(pair.First().GetCertificate(), chain.GetCertificate()).Evaluate(false, parameters);
        return;
      }
      this.inner = (IValueFactory) new BinaryExpression2(pair.First().GetCertificate(), pair.Second().GetCertificate()).Evaluate(false, parameters);
    }
    else if (key.Matches(Algorithms.NullScheme))
    {
      ExpressionPair pair = ExpressionPair.FromObject((object) node);
      if (pair.Second().GetCertificate().Matches(Algorithms.ChainMarker))
      {
        CertificateChain chain = CertificateChain.Wrap(pair.Second().GetIntermediate());
        new BinaryExpression2(pair.First().GetCertificate(), chain.GetCertificate());
      }
      else
        new BinaryExpression2(pair.First().GetCertificate(), pair.Second().GetCertificate());
      // Under the null scheme the inner factory is an EmptyReader, whatever the certificates are.
      this.inner = (IValueFactory) new EmptyReader(false, parameters);
    }
    else
      throw new ArgumentException(StringTable2.Lookup(-2077756969) + key.GetId());
  }

  /// <summary>
  /// Both members forward directly, so their results and any exceptions come from the inner
  /// factory.
  /// </summary>
  [SpecialName]
  public object GetValue() => this.inner.GetValue();

  public IChunkReader ReadFrom(byte[] buffer, int offset, int count) => this.inner.ReadFrom(buffer, offset, count);
}
