internal sealed class BoundsHolder
{
    // 字段声明
    private SelneNo.Rectangle bounds;

    // 构造函数
    public BoundsHolder()
    {
    }

    // 属性 Bounds 的 getter 方法
    public SelneNo.Rectangle GetBounds()
    {
        // Holds the default Rectangle until SetBounds is called.
        return bounds;
    }

    // 属性 Bounds 的 setter 方法
    public void SetBounds(SelneNo.Rectangle a)
    {
        bounds = a;
    }
}
