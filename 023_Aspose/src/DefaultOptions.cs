/*
 * Declares an empty options class whose only member is a parameterless constructor.
 */
#nullable disable

#nullable enable
    internal sealed class DefaultOptions
    {
      public DefaultOptions()
      {
      }
    }
