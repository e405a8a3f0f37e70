/// <summary>
/// Builds an inactive ProcessingState for a kind, attaching a default color profile context or a
/// default image container writer; any other kind yields null.
/// </summary>
internal sealed class ProcessingStateFactory
{
  public static ProcessingState Create(ProcessingKind kind)
  {
    ProcessingState state = new ProcessingState();
    state.SetIsActive(false);
    if (kind == ProcessingKind.ColorProfile)
      state.SetContext(ColorProfile.CreateDefault());
    else if (kind == ProcessingKind.ImageContainer)
      state.SetHandler(ImageContainerWriter.CreateDefault(false));
    else
      return (ProcessingState) null;
    return state;
  }
}
