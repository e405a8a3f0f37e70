/*
 * Key over a non-null array of uint words, tagged with KeyKind.WordArray; the one-argument
 * constructor uses tag 0.
 */
using System;

internal sealed partial class WordArrayKey : KeyBase, System.IEquatable<WordArrayKey>
{
   private readonly uint[] words;

   public WordArrayKey(uint[] words) : this(words, 0)
   {
   }

   public WordArrayKey(uint[] words, ChunkTag tag) : base(KeyKind.WordArray, tag)
   {
      this.words = words ?? throw new ArgumentNullException(StringTable2.Lookup(-2077863630));
   }

   /// <summary>
   /// Returns the stored array itself, not a copy.
   /// </summary>
   public uint[] GetWords()
   {
      return words;
   }

   /// <summary>
   /// Only another WordArrayKey can compare equal; any other key or object gives false.
   /// </summary>
   public override bool Equals(KeyBase other)
   {
      return (other is WordArrayKey key) && Equals(key);
   }

   public override bool Equals(object obj)
   {
      return (obj is WordArrayKey key) && Equals(key);
   }

   public override int GetHashCode()
   {
      // The hash combines GetKey() with the words array through HashCombiner3.dwlw.
      return HashCombiner3.dwlw(GetKey(), GetWords());
   }
}
