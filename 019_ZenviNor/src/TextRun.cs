/// <summary>
/// Text element that holds a color, a font, a label and a TextWrapper, and turns them into a single
/// TextShape. GetPadding measures the label through the wrapper only while size equals
/// FloatPoint.ancv, then caches the result. UpdateLabel rewrites the label through the wrapper and
/// resets size, so the next GetPadding measures again. CreateRun gets its font from FontRegistry2
/// and uses black for both colors when color is null.
/// </summary>
internal sealed class TextRun : PlacedElement {
	private readonly TextFont2 font;
	private ArgbColor3 color;
	private string label;
	private readonly TextWrapper wrapper;
	private FloatPoint size = FloatPoint.ancv;

	public TextRun(ArgbColor3 color,TextFont2 font,string label,TextWrapper wrapper) {
		this.color=color;
		this.font=font;
		this.label=label;
		this.wrapper=wrapper;
	}

	public ArgbColor3 GetColor() {
		return color;
	}

	public void SetColor(ArgbColor3 value) {
		color=value;
	}

	public TextFont2 GetFont() {
		return font;
	}

	public string GetLabel() {
		return label;
	}

	public void UpdateLabel(float width) {
		label=wrapper.__ne18d2864eaed198b7cc63762(this,width);
		size=FloatPoint.ancv;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override FloatPoint GetPadding() {
		if(size==FloatPoint.ancv)
		{
			size=wrapper.MeasureText(label,font);
		}
		return size;
	}

	public override NodeBase5[] GetItems() {
		var items=new NodeBase5[1];
		items[0]=CreateRun();
		return items;
	}

	public TextShape CreateRun() {
		var registry=FontRegistry2.GetInstance();
		var fontName=font.GetFontName();
		var fontSize=font.GetSize();
		var createdFont=registry.CreateFont(fontName,fontSize,font.GetStyle());
		return new TextShape(createdFont,(color!=null)?color:ArgbColor3.Black,(color!=null)?color:ArgbColor3.Black,GetPosition(),label,GetPadding(),0f);
	}
}
