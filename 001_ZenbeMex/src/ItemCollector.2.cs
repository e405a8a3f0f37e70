/// <summary>
/// Collect appends each ClusterRun it is given to the collection returned by dtos().
/// </summary>
internal sealed class ItemCollector : Collector<ClusterRun> {
 public ItemCollector():base() {
 }
 
 public override void Collect(ClusterRun run) {
  this.dtos().Add(run);
 }
}
