/// <summary>
/// Pairs one FontData with two ColorRecord3 values, held in readonly fields set only by the
/// constructor.
/// </summary>
internal sealed class ResourceTriple {
private readonly FontData first;
private readonly ColorRecord3 second;
private readonly ColorRecord3 third;
public ResourceTriple(FontData first,ColorRecord3 second,ColorRecord3 third) {
this.first=first;
this.second=second;
this.third=third;
}
public FontData First() {
return this.first;
}
public ColorRecord3 Second() {
return this.second;
}
public ColorRecord3 Third() {
return this.third;
}
}
