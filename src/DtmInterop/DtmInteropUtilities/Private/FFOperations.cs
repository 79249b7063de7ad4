/*
 * Private predicates that recognize transaction objects by their full type name. They walk the
 * inheritance chain, so a subclass of either named type matches too.
 */
using System;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    public static partial class FFOperations
    {
        private static Boolean IsFieldFunctionsInternalAlfaTransaction(Object transaction)
        {
            return HasTypeInChain(transaction, "Fdt.Function.FieldFunctions.Tx.InternalDataReadWriteTxObject");
        }

        private static Boolean IsFieldFunctionsTransmitReceiveAlfaTransaction(Object transaction)
        {
            return HasTypeInChain(transaction, "Fdt.Function.FieldFunctions.Tx.AlfaTxObject");
        }

        private static Boolean HasTypeInChain(Object transaction, String typeFullName)
        {
            // A null transaction gives a null type, so the loop never runs and the result is
            // false.
            for (Type type = transaction?.GetType(); type != null; type = type.BaseType)
            {
                // Compares exact, case-sensitive names. An object derived from AlfaTxObject
                // matches on the second step.
                if (String.Equals(type.FullName, typeFullName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
