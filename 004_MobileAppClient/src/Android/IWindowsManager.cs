namespace MobileApp.Client.Android
{
    // Управление окнами приложения: открывает экраны по запросам навигации
    public interface IWindowsManager
    {
    }
}
