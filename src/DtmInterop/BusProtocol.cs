using System;

namespace OEMFDTContainer.DtmInterop
{
    /// <summary>
    /// A bus protocol: its identifier and name.
    /// </summary>
    public class BusProtocol
    {
        /// <summary>
        /// Creates a bus protocol.
        /// </summary>
        /// <param name="id">Protocol identifier</param>
        /// <param name="name">Protocol name</param>
        public BusProtocol(Guid id, String name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Protocol identifier.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Protocol name.
        /// </summary>
        public String Name { get; }
    }
}
