/// <summary>
/// Option bag for page processing. It has no checks except the one in SetPageDrawTime.
/// </summary>
internal sealed class ImageSource3 {
	/// <summary>
	/// The page draw time.
	/// </summary>
	private long pageDrawTime;

	/// <summary>
	/// Обновлять схему ?
	/// </summary>
	private int updateScheme;

	/// <summary>
	/// The memento work area height.
	/// </summary>
	private int workAreaHeight;

	/// <summary>
	/// The number of horizontal areas page work area is dividing to.
	/// </summary>
	private int horizontalAreaCount;

	/// <summary>
	/// The processing order.
	/// </summary>
	private ProcessingOrder processingOrder;
	private string label;
	private bool isEnabled;
	private MapOptions mapOptions;

	/// <summary>
	/// Leaves every field at zero, null or false, including pageDrawTime 0, a value SetPageDrawTime
	/// never stores. Use CreateDefault to get the preset values.
	/// </summary>
	public ImageSource3() {
	}

	/// <summary>
	/// Получить "умалчивающие" значения .
	/// </summary>
	public static ImageSource3 CreateDefault() {
		ImageSource3 result = new ImageSource3();
		result.SetUpdateScheme(87040);
		// long.MaxValue is the same value SetPageDrawTime stores for zero or negative input.
		result.SetPageDrawTime(long.MaxValue);
		result.SetWorkAreaHeight(100);
		result.SetHorizontalAreaCount(100);
		result.SetProcessingOrder(ProcessingOrder.Fifo);
		// The label starts as an empty string rather than null, so callers can use it without a
		// null check.
		result.SetLabel(string.Empty);
		result.SetIsEnabled(false);
		result.SetMapOptions(MapOptions.acpy());

		return result;
	}

	/// <summary>
	/// Gets the page draw time.
	/// </summary>
	public long GetPageDrawTime() {
		return this.pageDrawTime;
	}

	/// <summary>
	/// Установливает длительность обработки страницы.
	/// Если <paramref name="value"/> меньше или равно нулю, тогда его значение 
	/// приравнивается к <see cref="long.MaxValue"/>.
	/// </summary>
	/// <param name="value">
	/// The page draw time.</param>
	public void SetPageDrawTime(long value) {
		if (value > 0L) {
			this.pageDrawTime = value;
		} else {
			this.pageDrawTime = long.MaxValue;
		}
	}

	/// <summary>
	/// Gets Обновлять схему ?
	/// </summary>
	public int GetUpdateScheme() {
		return this.updateScheme;
	}

	/// <summary>
	/// Sets Обновлять схему ?
	/// </summary>
	/// <param name="value">
	/// Обновлять схему ?</param>
	public void SetUpdateScheme(int value) {
		this.updateScheme = value;
	}

	/// <summary>
	/// Gets memento work area height.
	/// </summary>
	public int GetWorkAreaHeight() {
		return this.workAreaHeight;
	}

	/// <summary>
	/// Sets memento work area height.
	/// </summary>
	/// <param name="value">
	/// The work area height.</param>
	public void SetWorkAreaHeight(int value) {
		this.workAreaHeight = value;
	}

	/// <summary>
	/// Gets the number of horizontal areas page work area is dividing to.
	/// </summary>
	public int GetHorizontalAreaCount() {
		return this.horizontalAreaCount;
	}

	/// <summary>
	/// Sets the number of horizontal areas page work area is dividing to.
	/// </summary>
	/// <param name="value">The number of areas.</param>
	public void SetHorizontalAreaCount(int value) {
		// Stored as given. Zero and negative counts are not rejected.
		this.horizontalAreaCount = value;
	}

	/// <summary>
	/// Gets the processing order.
	/// </summary>
	public ProcessingOrder GetProcessingOrder() {
		return this.processingOrder;
	}

	/// <summary>
	/// Sets the processing order.
	/// </summary>
	/// <param name="value">
	/// The processing order.</param>
	public void SetProcessingOrder(ProcessingOrder value) {
		this.processingOrder = value;
	}

	public string GetLabel() {
		return this.label;
	}

	public void SetLabel(string value) {
		this.label = value;
	}

	public bool GetIsEnabled() {
		return this.isEnabled;
	}

	public void SetIsEnabled(bool value) {
		this.isEnabled = value;
	}

	public MapOptions GetMapOptions() {
		return this.mapOptions;
	}

	public void SetMapOptions(MapOptions value) {
		this.mapOptions = value;
	}

}
