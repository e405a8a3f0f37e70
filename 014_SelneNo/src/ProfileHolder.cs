/// <summary>
/// Holds one shared instance, created at type initialization, that owns one BufferRouter made in
/// the private constructor.
/// </summary>
internal sealed class ProfileHolder
{
  private BufferRouter profile;
  private static ProfileHolder instance = new ProfileHolder();

  private ProfileHolder() => this.profile = new BufferRouter();

  public static ProfileHolder GetInstance() => ProfileHolder.instance;

  public BufferRouter GetProfile() => this.profile;
}
