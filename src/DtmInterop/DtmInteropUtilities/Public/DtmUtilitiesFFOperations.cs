/*
 * Helpers for FF H1 handling: one rewrites a reference attribute in FDT1 XML, and the others
 * inspect transaction objects by reflection. They walk each object's type hierarchy and compare
 * full type names as strings. GetFmsCommunicationReference and IsFmsTransactionType first pass the
 * object through IsFieldFunctionsAlfaTransaction, so anything it rejects yields Guid.Empty or
 * false with no reflection at all.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    /// <summary>
    /// Helper class for OEM-related FF operations.
    /// </summary>
    public static partial class FFOperations
    {
        /// <summary>
        /// Identifier FF H1 bus protocol.
        /// </summary>
        public static Guid FFH1ProtocolId
        {
            get
            {
                // A new Guid is parsed from the same fixed string on every read, so callers must
                // compare it by value, not by reference.
                return new Guid("{5DD27B22-BD57-472c-86A3-1DF33985DC92}");
            }
        }

        #region Network FF Communication Instance related interop

        /// <summary>
        /// Parses the XML, sets the fdtReference attribute on the first child of the document
        /// element, and returns the whole document re-serialized through OuterXml. Malformed input
        /// makes LoadXml throw an XmlException.
        /// </summary>
        public static String SetReferencesInFdt1Xml(String originalXml, Guid fdtRef, Guid fmsRef)
        {
            var nt = new NameTable();
            var xmlnsManager = new XmlNamespaceManager(nt);
            xmlnsManager.AddNamespace(string.Empty, "http://www.fdtgroup.org/FDT/datatypes/common/1.1");
            xmlnsManager.AddNamespace("V12", "http://www.fdtgroup.org/DTM/datatypes/V12/1.2-preC");
            xmlnsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            xmlnsManager.AddNamespace("fdtALFA", "urn:fdt-alfa:v2p9:foundation:datatypes");

            XmlDocument doc = new XmlDocument(nt);
            // With no resolver, LoadXml does not fetch external DTDs or entities that the input
            // refers to.
            doc.XmlResolver = null;
            doc.LoadXml(originalXml);
            // FirstChild may be a text or comment node, whose Attributes is null. In that case, or
            // when the attribute is absent, the document is returned without changes.
            XmlNode root = doc.DocumentElement != null ? doc.DocumentElement.FirstChild : null;
            if (root != null && root.Attributes != null)
            {
                XmlAttribute xa = root.Attributes.GetNamedItem("fdtReference") as XmlAttribute;
                if (xa != null)
                {
                    // Format D writes the hyphenated form without braces, in groups of 8-4-4-4-12
                    // hex digits, lower-cased here.
                    xa.Value = fdtRef.ToString("D").ToLowerInvariant();
                }
            }
            return doc.OuterXml;
        }


        /// <summary>
        /// Helper function for getting the Communication FMS reference from 
        /// a FieldFunction class alfa transaction object.
        /// </summary>
        /// <param name="transaction">Transaction to extract the reference from.</param>
        /// <returns>The extracted Communication FMS Identifier.</returns>
        public static Guid GetFmsCommunicationReference(Object transaction)
        {
            Guid commRef = System.Guid.Empty;
            if (IsFieldFunctionsAlfaTransaction(transaction) == false)
            {
                return commRef;
            }

            // Internal transactions are matched against the internal read/write type, and all
            // other accepted transactions against the alfa base type.
            string searchFor = IsFieldFunctionsInternalAlfaTransaction(transaction) ?
                "Fdt.Function.FieldFunctions.Tx.InternalDataReadWriteTxObject" :
                "Fdt.Function.FieldFunctions.Tx.AlfaTxObject";

            Type type = transaction.GetType();
            while (type != null)
            {
                var baseTypeName = type.FullName;
                if (baseTypeName != null && baseTypeName.Equals(searchFor, StringComparison.Ordinal) == true)
                {
                    break;
                }
                type = type.BaseType;
            }

            // The type is null when no class in the chain has the searched name. The result then
            // stays Guid.Empty, as it also does when the property is missing or does not return a
            // Guid.
            if (type != null)
            {
                PropertyInfo pi = type.GetProperty("CommunicationFmsInstanceReference");
                if (pi != null)
                {
                    MethodInfo mi = pi.GetGetMethod();
                    if (mi != null && mi.ReturnType == typeof(System.Guid))
                    {
                        commRef = (Guid)mi.Invoke(transaction, null);
                    }
                }
            }
            return commRef;
        }

        public static Boolean IsFmsTransactionType(Object transaction, String typeName)
        {
            if (IsFieldFunctionsAlfaTransaction(transaction) == false)
            {
                return false;
            }

            // For example, typeName AlfaTxObject yields
            // Fdt.Function.FieldFunctions.Tx.AlfaTxObject, which matches either the object's own
            // type or any of its base types, compared ordinally.
            var searchFor = String.Format(CultureInfo.InvariantCulture, "Fdt.Function.FieldFunctions.Tx.{0}", typeName);

            Type type = transaction.GetType();
            while (type != null)
            {
                var baseTypeName = type.FullName;
                if (baseTypeName != null && baseTypeName.Equals(searchFor, StringComparison.Ordinal) == true)
                {
                    return true;
                }
                type = type.BaseType;
            }

            return false;
        }

        private static Boolean IsFieldFunctionsAlfaTransaction(Object transaction)
        {
            return IsFieldFunctionsInternalAlfaTransaction(transaction) || IsFieldFunctionsTransmitReceiveAlfaTransaction(transaction);
        }
        #endregion
    }
}
