using System;
using System.Diagnostics;
using System.Globalization;

namespace OEMFDTContainer.Runtime
{
    /// <summary>
    /// Kinds of logged events.
    /// </summary>
    public enum LogEventTypeEnum
    {
        /// <summary>
        /// Information.
        /// </summary>
        Info,

        /// <summary>
        /// Error.
        /// </summary>
        Error
    }

    /// <summary>
    /// Base of the interop module's classes: hands the runtime's aspects on and logs through System.Diagnostics.Trace.
    /// </summary>
    public abstract class InteropModuleAspectsProvider : IBaseAspects
    {
        private readonly IBaseAspects _baseAspects;

        /// <summary>
        /// Creates the provider on the runtime's aspects.
        /// </summary>
        /// <param name="baseAspects">Base aspects of the runtime</param>
        protected InteropModuleAspectsProvider(IBaseAspects baseAspects)
        {
            _baseAspects = baseAspects;
        }

        /// <summary>
        /// IoC container of the runtime.
        /// </summary>
        public IocContainer IocContainer
        {
            get { return _baseAspects.IocContainer; }
        }

        /// <summary>
        /// Logs an event.
        /// </summary>
        /// <param name="eventType">Kind of the event</param>
        /// <param name="message">Message to log</param>
        protected void LogEvent(LogEventTypeEnum eventType, String message)
        {
            if (eventType == LogEventTypeEnum.Error)
            {
                Trace.TraceError(message);
            }
            else
            {
                Trace.TraceInformation(message);
            }
        }

        /// <summary>
        /// Logs an event with the exception that caused it.
        /// </summary>
        /// <param name="eventType">Kind of the event</param>
        /// <param name="message">Message to log</param>
        /// <param name="exception">Exception that caused the event</param>
        protected void LogEvent(LogEventTypeEnum eventType, String message, Exception exception)
        {
            LogEvent(eventType, String.Format(CultureInfo.InvariantCulture, "{0} ({1})", message, exception.Message));
        }
    }
}
