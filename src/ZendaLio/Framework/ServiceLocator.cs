using System;
using System.Collections.Generic;

namespace ZendaLio.Framework
{
    /// <summary>
    /// One registry of service instances for the whole app, looked up by type and an optional key.
    /// </summary>
    public class ServiceLocator
    {
        private static readonly ServiceLocator current = new ServiceLocator();
        private readonly Dictionary<(Type, string), object> instances = new Dictionary<(Type, string), object>();

        public static ServiceLocator Current
        {
            get { return current; }
        }

        /// <summary>
        /// A later registration under the same type and key replaces the earlier one.
        /// </summary>
        public void RegisterInstance(Type serviceType, string key, object instance)
        {
            this.instances[(serviceType, key)] = instance;
        }

        /// <summary>
        /// Returns the instance registered under the type with no key.
        /// </summary>
        public static T GetInstance<T>()
        {
            return (T)current.instances[(typeof(T), null)];
        }
    }
}
