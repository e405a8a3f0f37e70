/// <summary>
/// Turns a glyph request into a call to the subclass's Render. It copies six settings from the
/// caller's ContentTarget into a fresh one, leaving the caller's target untouched. The font then
/// transforms that copy, using a per-context CffFont path for CFF fonts. The font also supplies a
/// content source from the context and options. Both go to Render with the styles given at
/// construction, and a null source skips rendering.
/// </summary>
internal abstract class StyledRenderer : TextRenderer {
private StyleSet styles;
internal abstract void Render(ContentTarget target,ContentSource source,StyleSet styles);
internal StyledRenderer(StyleSet styles) {
this.styles=styles;
}
/// <summary>
/// Overloads without a target start from a new default ContentTarget.
/// </summary>
public void Draw(CachedItem font,int glyph,RenderOptions2 options) {
Draw(font,glyph,options,new ContentTarget());
}
public void Draw(CachedItem font,int glyph,RenderOptions2 options,ContentTarget target) {
Draw(font,new GlyphId(glyph),options,target);
}
public void Draw(CachedItem font,ContextInfo info,RenderOptions2 options) {
Draw(font,info,options,new ContentTarget());
}
public void Draw(CachedItem font,ContextInfo info,RenderOptions2 options,ContentTarget target) {
ContentTarget result=new ContentTarget();
result.d(target.d());
result.v(target.v());
result.c(target.c());
result.t(target.t());
result.n(target.n());
result.B(target.B());
if(font.pyiFd()==FontFormat.Cff){
result=((CffFont)font.pyiFd()).d(info).d(result);
}else{
result=font.pyiFd().ryiFd().d(result);
}
ContentSource source=StyledRenderer.GetSource(font,info,options,result);
if(source==null){
return;
}
this.Render(result,source,this.styles);
}
private static ContentSource GetSource(CachedItem font,ContextInfo info,RenderOptions2 options,ContentTarget target) {
return font.pyiFd(info,options);
}
}
