namespace MobileApp.Model
{
    /// <summary>
    /// A model that takes over the values of a newer copy of itself.
    /// </summary>
    public interface IUpdateble<T>
    {
        void Update(T newVal);
    }
}
