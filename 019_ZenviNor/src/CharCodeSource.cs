internal sealed partial class CharCodeSource : PixelProfile
{
  /// <summary>
  /// Returns a new CharCodeSource built from this instance, wrapped in a Wrapper.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal override BoundedDrawable2 CreateWrapper() => (BoundedDrawable2) new Wrapper((object) new CharCodeSource(this));

  [System.Runtime.CompilerServices.SpecialName]
  internal override byte GetCodeByte()
  {
    // The code byte is the character 'c', value 99.
    return System.Convert.ToByte('c');
  }
}
