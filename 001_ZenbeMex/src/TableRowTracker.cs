/*
 * Keeps row state per nesting level for a table: a list of RowState objects indexed by level, with
 * currentState pointing at the one in use. Construction creates the level-0 state. AddRow stores a
 * new state at a level and makes it current, and RollbackToLevel returns to a lower level. Row
 * properties, column index, width and the closed flag are forwarded to currentState, while the
 * merged flag, span count, header flag and cell are kept on the tracker itself. Sentinel is a
 * shared instance built without any state.
 */
using ZenbeMex.Tables;

sealed partial class TableRowTracker {
	readonly int index;
	RowState currentState;
	int activeLevel;
	bool merged;
	int spanCount;
	Cell cell;
	bool header;
	readonly IndexedList2<RowState> states = new IndexedList2<RowState>();
	sealed partial class RowState {
		readonly TableProperties properties;
		int columnIndex;
		int rowWidth;
		bool closed;
		internal RowState() {
			properties = new TableProperties();
		}
	}
	internal TableRowTracker(int d) {
		index = d;
		merged = false;
		activeLevel = 0;
		AddRow(activeLevel);
	}
	/// <summary>
	/// Leaves currentState null; RollbackToLevel returns early for Sentinel.
	/// </summary>
	private TableRowTracker() {
		index = 0;
	}
	internal static readonly TableRowTracker Sentinel = new TableRowTracker();
	/// <summary>
	/// Replaces any state already stored at level d, but does not change activeLevel.
	/// </summary>
	internal void AddRow(int d) {
		currentState = new RowState();
		states[d] = currentState;
	}
	/// <summary>
	/// Acts only when d is below activeLevel, e.g. with activeLevel 3 and d 1 it finds position e
	/// through afnw(1), makes the level-1 state current, and calls afny on each later index. A
	/// negative position leaves everything unchanged.
	/// </summary>
	internal void RollbackToLevel(int d) {
		if (this == Sentinel || activeLevel <= d) {
			return;
		}
		int e = states.afnw(d);
		if (e < 0) {
			return;
		}
		activeLevel = d;
		currentState = states[d];
		for (int x = e + 1; x < states.afoc(); x++) {
			states.afny(x);
		}
	}
	internal TableProperties GetRowData() {
		return currentState.GetProperties();
	}
	internal TableProperties GetRowDataAt(int d) {
		return states.afns(d, currentState).GetProperties();
	}
	internal int GetColumnIndex() {
		return currentState.GetColumnIndex();
	}
	internal void SetRowWidth(int d) {
		currentState.SetRowWidth(d);
	}
	internal int GetRowWidth() {
		return currentState.GetRowWidth();
	}
	internal void SetColumnIndex(int d) {
		currentState.SetColumnIndex(d);
	}
	internal bool IsRowClosed() {
		return currentState.IsClosed();
	}
	internal void SetRowFlag(bool d) {
		currentState.SetFlag(d);
	}
	internal bool IsMerged() {
		return merged;
	}
	internal void SetMerged(bool d) {
		merged = d;
	}
	internal int GetIndex() {
		return index;
	}
	internal int GetActiveLevel() {
		return activeLevel;
	}
	internal void SetActiveLevel(int d) {
		activeLevel = d;
	}
	internal int GetSpanCount() {
		return spanCount;
	}
	internal void SetSpanCount(int d) {
		spanCount = d;
	}
	internal bool IsHeader() {
		return header;
	}
	internal void SetHeader(bool d) {
		header = d;
	}
	internal Cell GetCell() {
		return cell;
	}
	internal void SetCell(Cell d) {
		cell = d;
	}
}
