using System;
using OEMFDTContainer.Runtime;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    /// <summary>
    /// Registers the types of this module in the IoC container.
    /// </summary>
    public static class DtmInteropUtilitiesFactory
    {
        /// <summary>
        /// Creates the transformer manager and registers it as IFdtTransformerManager.
        /// </summary>
        /// <param name="baseAspects">Base aspects of the runtime</param>
        public static void RegisterTypeInModule(IBaseAspects baseAspects)
        {
            // Checked first because IocContainer is read from the argument below. A null argument
            // throws before anything is registered.
            if (baseAspects == null)
            {
                throw new ArgumentNullException(nameof(baseAspects));
            }

            // Each call makes a new manager instance and registers it.
            TransformerManager transformerManager = new TransformerManager(baseAspects);
            baseAspects.IocContainer.RegisterInstance<IFdtTransformerManager>(transformerManager, true);
        }
    }
}
