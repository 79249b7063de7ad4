// Stand-in for the FDT Group's FieldFunctions transaction types (namespace Fdt.Function.FieldFunctions.Tx), which no registry serves.
using System;

namespace Fdt.Function.FieldFunctions.Tx
{
    /// <summary>
    /// Transmit-receive transaction of the FieldFunctions alfa interface.
    /// </summary>
    public class AlfaTxObject
    {
        /// <summary>
        /// Reference of the FMS communication instance.
        /// </summary>
        public Guid CommunicationFmsInstanceReference { get; set; }
    }

    /// <summary>
    /// Internal data read/write transaction of the FieldFunctions alfa interface.
    /// </summary>
    public class InternalDataReadWriteTxObject
    {
        /// <summary>
        /// Reference of the FMS communication instance.
        /// </summary>
        public Guid CommunicationFmsInstanceReference { get; set; }
    }
}
