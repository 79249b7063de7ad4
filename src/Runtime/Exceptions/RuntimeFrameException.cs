using System;

namespace OEMFDTContainer.Runtime.Exceptions
{
    /// <summary>
    /// Error raised by the frame's runtime.
    /// </summary>
    public class RuntimeFrameException : Exception
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        /// <param name="source">Object that raised the error</param>
        /// <param name="message">Message of the error</param>
        /// <param name="innerException">Exception that caused the error</param>
        public RuntimeFrameException(Object source, String message, Exception innerException)
            : base(message, innerException)
        {
            Source = source?.GetType().FullName;
        }
    }

    /// <summary>
    /// Error raised by the interop with FDT components.
    /// </summary>
    public class FdtInteropException : RuntimeFrameException
    {
        /// <summary>
        /// Creates the exception.
        /// </summary>
        /// <param name="source">Object that raised the error</param>
        /// <param name="message">Message of the error</param>
        public FdtInteropException(Object source, String message)
            : base(source, message, null)
        {
        }

        /// <summary>
        /// Creates the exception.
        /// </summary>
        /// <param name="source">Object that raised the error</param>
        /// <param name="message">Message of the error</param>
        /// <param name="innerException">Exception that caused the error</param>
        public FdtInteropException(Object source, String message, Exception innerException)
            : base(source, message, innerException)
        {
        }
    }
}
