/*
 * Wraps one boolean flag, read and written through the two IsEnabled overloads, and gives it value
 * semantics: equality, hashing and Clone all depend only on that flag, and DescribeState renders
 * it as text.
 */
using System;

internal sealed class EnabledState : DescriptorBase, IEquatable<EnabledState>
  {
    private bool enabled;

    public EnabledState(bool enabled)
    {
      this.IsEnabled(enabled);
    }

    public EnabledState()
      : this(false)
    {
    }

    public bool IsEnabled()
    {
      return this.enabled;
    }

    public void IsEnabled(bool enabled)
    {
      this.enabled = enabled;
    }

    public string DescribeState()
    {
      // Fills a looked-up format string with a looked-up label and one of two looked-up values,
      // chosen by the flag.
      return string.Format(ResourceCache.Lookup(596773621), (object) ResourceCache.Lookup(596775056), (object) (this.IsEnabled() ? ResourceCache.Lookup(596690252) : ResourceCache.Lookup(596690276)));
    }

    public bool Equals(EnabledState other)
    {
      if (other == null)
        return false;
      if ((object) this != (object) other)
        return this.IsEnabled().Equals(other.IsEnabled());
      return true;
    }

    public override bool Equals(object obj)
    {
      return this.Equals(obj as EnabledState);
    }

    public override int GetHashCode()
    {
      // The hash depends only on the flag, so states that are equal under Equals hash alike.
      return (ResourceCache.Lookup(596773613) + this.IsEnabled().ToString()).GetHashCode();
    }

    internal EnabledState Clone()
    {
      return new EnabledState(this.IsEnabled());
    }
  }
