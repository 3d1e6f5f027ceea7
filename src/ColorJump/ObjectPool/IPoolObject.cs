namespace ColorJump.ObjectPool {
    /// <summary>
    /// Refreshed by the pool each time its object is spawned.
    /// </summary>
    public interface IPoolObject {
        void Refresh();
    }
}
