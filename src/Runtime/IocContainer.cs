using System;
using System.Collections.Generic;

namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// IoC container holding the instances the modules register.
    /// </summary>
    public class IocContainer
    {
        private readonly Dictionary<Type, Object> _instances = new Dictionary<Type, Object>();

        /// <summary>
        /// Registers an instance as the implementation of T.
        /// </summary>
        /// <param name="instance">Instance to register</param>
        /// <param name="replaceExisting">Whether an instance registered before for T is replaced</param>
        public void RegisterInstance<T>(T instance, bool replaceExisting)
        {
            if (replaceExisting || !_instances.ContainsKey(typeof(T)))
            {
                _instances[typeof(T)] = instance;
            }
        }

        /// <summary>
        /// Returns the instance registered for T.
        /// </summary>
        /// <returns>The registered instance</returns>
        public T Resolve<T>()
        {
            return (T)_instances[typeof(T)];
        }
    }
}
