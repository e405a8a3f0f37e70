/*
 * Generates a key pair from loaded parameters. Load must run first to store the binding and random
 * source taken from a WrappedSource2. Save then sizes two buffers from the generator, fills them
 * and wraps them in a KeyPair3.
 */
#nullable disable
internal sealed class StateSerializer : CipherProviderBase
{
  private dkn parameters;
  private RandomSource random;

  public void Load(BitmapData2 data)
  {
    WrappedSource2 source = (WrappedSource2) (object) data;
    this.parameters = source.GetBinding();
    this.random = source.ejir();
  }

  public KeyPair3 Save()
  {
    esn generator = this.parameters.asmj();
    byte[] privateValues = new byte[generator.bbcy()];
    byte[] publicValues = new byte[generator.bbcz()];
    generator.bbcw(publicValues, privateValues, this.random);
    return new KeyPair3((BitmapData2) new vdo(this.parameters, publicValues), (vgs) new rlv(this.parameters, privateValues));
  }
}
