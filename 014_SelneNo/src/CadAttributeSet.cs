/*
 * Holds three CAD attribute entries, a double, a short and a string, each created in the
 * constructor with its own CadEntityAttribute code; the get/set pairs only exchange them.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadAttributeSet
{
    public CadAttributeSet()
    {
        // The setters store whatever they are given, including null or an entry built with a
        // different code; only this constructor ties each slot to its code.
        this.FirstAttribute = new CadDoubleProperty(CadEntityAttribute.Cad049);
        this.SecondAttribute = new CadShortEntry(CadEntityAttribute.Cad062);
        this.ThirdAttribute = new CadStringEntry(CadEntityAttribute.Cad006);
    }

    // 方法 1: 获取 ThirdAttribute
    public CadStringEntry GetThirdAttribute()
    {
        return this.ThirdAttribute;
    }

    // 方法 2: 设置 ThirdAttribute
    public void SetThirdAttribute(CadStringEntry a)
    {
        this.ThirdAttribute = a;
    }

    // 方法 3: 获取 SecondAttribute
    public CadShortEntry GetSecondAttribute()
    {
        return this.SecondAttribute;
    }

    // 方法 4: 设置 SecondAttribute
    public void SetSecondAttribute(CadShortEntry a)
    {
        this.SecondAttribute = a;
    }

    // 方法 5: 获取 FirstAttribute
    public CadDoubleProperty GetFirstAttribute()
    {
        return this.FirstAttribute;
    }

    // 方法 6: 设置 FirstAttribute
    public void SetFirstAttribute(CadDoubleProperty a)
    {
        this.FirstAttribute = a;
    }
}
