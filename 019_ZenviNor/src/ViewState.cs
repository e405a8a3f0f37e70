/// <summary>
/// Groups the view's session transform, page information and bounds behind getters and setters.
/// </summary>
internal sealed class ViewState {
private AffineMatrix7 session;

private StoreHandle pageInfo;

private ZenviNor.RectangleF bounds;

/// <summary>
/// Each view starts with its own new session and page information; the bounds keep their default
/// until SetBounds is called.
/// </summary>
public ViewState() {
SetSession(new AffineMatrix7());
SetPageInfo(new StoreHandle());
}

public AffineMatrix7 GetSession() {
return session;
}

public void SetSession(AffineMatrix7 value) {
session = value;
}

public StoreHandle GetPageInfo() {
return pageInfo;
}

public void SetPageInfo(StoreHandle value) {
pageInfo = value;
}

public ZenviNor.RectangleF GetBounds() {
return bounds;
}

public void SetBounds(ZenviNor.RectangleF value) {
bounds = value;
}
}
