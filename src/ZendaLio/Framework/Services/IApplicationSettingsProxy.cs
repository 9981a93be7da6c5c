namespace ZendaLio.Framework.Services
{
    /// <summary>
    /// Typed access to the settings that the app keeps between runs.
    /// </summary>
    public interface IApplicationSettingsProxy
    {
        void TryStoreValue<T>(string key, T value);
        T TryGetValue<T>(string key);
        bool HasValue(string key);
        void ClearValue(string key);
    }
}
