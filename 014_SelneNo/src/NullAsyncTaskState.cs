using SelneNo.AsyncTask;using SelneNo.ProgressManagement;internal sealed class NullAsyncTaskState:IAsyncTaskState{public bool IsCanceled{get{return false;
}}EventType IAsyncTaskState.Progress{get{return EventType.Initialization;}}public void IndicateProgress(EventType eventType){}public void IncrementProgressMaxValue
(int value){}}
