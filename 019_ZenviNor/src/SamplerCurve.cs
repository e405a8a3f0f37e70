/*
 * Keeps one optional curve sampler per bone index and evaluates it at a frame, returning a fixed
 * default value wherever no sampler exists; the list is created lazily and dropped once every slot
 * is cleared.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB.Animations;

internal sealed class SamplerCurve<T> where T : struct
{
  private List<ICurveSampler<T>> samplers;
  private T defaultValue;

  internal SamplerCurve(T defaultVal) => this.SetDefaultValue(defaultVal);

  public T GetDefaultValue() => this.defaultValue;

  private void SetDefaultValue(T defaultVal) => this.defaultValue = defaultVal;

  public bool HasSamplers()
  {
    if (this.samplers == null)
      return false;
    return this.samplers.Count > 0;
  }

  public T Evaluate(int boneIndex, float frameIndex)
  {
    if (this.samplers == null)
      return this.GetDefaultValue();
    if (boneIndex < 0 || boneIndex >= this.samplers.Count)
      return this.GetDefaultValue();
    ICurveSampler<T> sampler = this.samplers[boneIndex];
    return sampler != null ? sampler.GetPoint(frameIndex) : this.GetDefaultValue();
  }

  public void SetSampler(int boneIndex, ICurveSampler<T> value)
  {
    ArgumentGuard.EnsureNotLess<int>(boneIndex, 0, ResourceStrings2.GetString(-923344255));
    if (value == null)
    {
      if (this.samplers == null || boneIndex >= this.samplers.Count)
        return;
      this.samplers[boneIndex] = (ICurveSampler<T>) null;
      // When the last non-null slot is cleared, the list is discarded, so HasSamplers reports
      // false again.
      if (!EnumerableIterators.All<ICurveSampler<T>>(this.samplers, sampler => sampler == null))
        return;
      this.samplers = (List<ICurveSampler<T>>) null;
    }
    else
    {
      if (this.samplers == null)
        this.samplers = new List<ICurveSampler<T>>();
      // Pads with null slots up to the index; for example, setting index 3 on an empty list gives
      // [null, null, null, value].
      while (this.samplers.Count <= boneIndex)
        this.samplers.Add((ICurveSampler<T>) null);
      this.samplers[boneIndex] = value;
    }
  }
}
