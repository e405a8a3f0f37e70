/// <summary>
/// Holds a mutable integer counter and a boolean flag behind plain getters and setters, without
/// validation.
/// </summary>
internal sealed class StateHolder5 {
	
	private int counter;
	
	private bool flag;
	
	
	internal  int GetCounter() {
		return counter;
	}
	
	
	internal  void SetCounter(int value) {
		counter = value;
	}
	
	
	internal  bool GetFlag() {
		return flag;
	}
	
	
	internal  void SetFlag(bool value) {
		flag = value;
	}
}
