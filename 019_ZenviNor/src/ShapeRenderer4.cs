/// <summary>
/// Accepts only ContextHolder10 elements, throwing ArgumentException that names this type and the
/// element's type otherwise, then hands the holder's values to the state's brush.
/// </summary>
internal sealed class ShapeRenderer4 : ProcessorBase2 {
    public override void Process(Element5 element, bool flag, IRenderState state) {
        ContextHolder10 holder = element as ContextHolder10;
        if (holder == null) {
            throw new System.ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
        }
        state.GetBrush().bfcf().aseu(holder.dput(), holder.GetContext());
    }
}
