/*
 * Wraps the phone's IsolatedStorageSettings as an application service that the ServiceLocator
 * hands out as IApplicationSettingsProxy. StartService must run first: it caches the settings
 * store and registers this instance, and every other member reads through that cached store. Each
 * accessor swallows IsolatedStorageException and falls back to a default, so callers such as
 * Settings never see storage failures. Writes are saved immediately, while removals are saved only
 * by a later write or by StopService.
 */
using System;
using System.Windows;
using System.IO.IsolatedStorage;
using ZendaLio.Framework;
using ZendaLio.Framework.Services;
using PocketRuler.ViewModels;

namespace PocketRuler.Services
{
    public class ApplicationSettingsProxy : IApplicationService, IApplicationLifetimeAware, IApplicationSettingsProxy
    {
        private IsolatedStorageSettings _applicationSettings;
        private static object _lockObject = new object();

        public void StartService(ApplicationServiceContext context)
        {
            _applicationSettings = IsolatedStorageSettings.ApplicationSettings;
            //register the service
            ServiceLocator.Current.RegisterInstance(typeof(IApplicationSettingsProxy), null, this);
        }

        public void StopService()
        {
            // Flushes anything not yet saved, including keys removed by ClearValue.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
        /// <summary>
        /// Lifetime callbacks required by IApplicationLifetimeAware; none of them does any work.
        /// </summary>
        public void Starting()
        {
        }

        public void Started()
        {
        }

        public void Exiting()
        {
        }

        public void Exited()
        {
        }
        public void TryStoreValue<T>(string key, T value)
        {
            try
            {
                // Remove-then-Add replaces an existing entry, since Add on an existing key throws
                // ArgumentException rather than overwriting.
                if (_applicationSettings.Contains(key))
                {
                    _applicationSettings.Remove(key);
                }
                _applicationSettings.Add(key, value);
                // Saving on every store makes each value durable at once, at the cost of one write
                // per call.
                _applicationSettings.Save();
            }
            catch (IsolatedStorageException)
            { }
        }

        public T TryGetValue<T>(string key)
        {
            // Missing keys and storage failures both yield default(T): 0 for numbers, the zero
            // member for enums, null for references.
            T value = default(T);
            try
            {
                _applicationSettings.TryGetValue<T>(key, out value);
            }
            catch (IsolatedStorageException)
            { }
            return value;
        }

        public bool HasValue(string key)
        {
            try
            {
                return _applicationSettings.Contains(key);
            }
            catch (IsolatedStorageException)
            { }
            return false;
        }

        public void ClearValue(string key)
        {
            try
            {
                // The removal runs under the shared static lock and is not saved here.
                lock (_lockObject)
                {
                    if (_applicationSettings.Contains(key))
                    {
                        _applicationSettings.Remove(key);
                    }
                }
            }
            catch (IsolatedStorageException)
            { }
        }
    }
}
