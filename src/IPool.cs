/// <summary>
/// A pool of reusable objects
/// </summary>
public interface IPool<T>
{
    T Get();
    void Return(T objectToPool);
    void CopyTo(T[] array);
    int Count { get; }
}
