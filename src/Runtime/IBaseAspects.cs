namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// Base aspects of the runtime that are handed to every module.
    /// </summary>
    public interface IBaseAspects
    {
        /// <summary>
        /// IoC container of the runtime.
        /// </summary>
        IocContainer IocContainer { get; }
    }

    /// <summary>
    /// Base aspects the container creates at its start.
    /// </summary>
    public class BaseAspects : IBaseAspects
    {
        private readonly IocContainer _iocContainer = new IocContainer();

        /// <summary>
        /// IoC container of the runtime.
        /// </summary>
        public IocContainer IocContainer
        {
            get { return _iocContainer; }
        }
    }
}
