/*
 * Tests FFOperations' FDT1 reference rewriting and its handling of FMS transaction objects. The
 * transaction checks use a vendor subclass of AlfaTxObject, so matching must work through the base
 * type.
 */
using System;
using Fdt.Function.FieldFunctions.Tx;
using OEMFDTContainer.DtmInterop.Utilities;
using Xunit;

namespace OEMFDTContainer.DtmInteropUtilities.Tests
{
    public class FFOperationsTests
    {
        /// <summary>
        /// A subclass, so the checks below see a derived type rather than AlfaTxObject itself.
        /// </summary>
        private sealed class VendorAlfaTxObject : AlfaTxObject
        {
        }

        [Fact]
        public void SetReferencesInFdt1Xml_WritesTheFdtReferenceIntoTheFirstChild()
        {
            Guid fdtRef = Guid.NewGuid();
            // The first child of FDT holds an fdtReference of "old". The test expects it to be
            // overwritten with the new GUID in "D" format.
            String xml = "<FDT xmlns=\"http://www.fdtgroup.org/FDT/datatypes/common/1.1\"><Communication fdtReference=\"old\"/></FDT>";

            String result = FFOperations.SetReferencesInFdt1Xml(xml, fdtRef, Guid.NewGuid());

            Assert.Contains("fdtReference=\"" + fdtRef.ToString("D") + "\"", result);
        }

        [Fact]
        public void GetFmsCommunicationReference_ReadsInternalAndTransmitReceiveTransactions()
        {
            var internalTx = new InternalDataReadWriteTxObject { CommunicationFmsInstanceReference = Guid.NewGuid() };
            var alfaTx = new VendorAlfaTxObject { CommunicationFmsInstanceReference = Guid.NewGuid() };

            Assert.Equal(internalTx.CommunicationFmsInstanceReference, FFOperations.GetFmsCommunicationReference(internalTx));
            Assert.Equal(alfaTx.CommunicationFmsInstanceReference, FFOperations.GetFmsCommunicationReference(alfaTx));
            // A plain object that is neither transaction type gives Guid.Empty instead of an
            // error.
            Assert.Equal(Guid.Empty, FFOperations.GetFmsCommunicationReference(new Object()));
        }

        [Fact]
        public void IsFmsTransactionType_MatchesTheBaseTypeName()
        {
            Assert.True(FFOperations.IsFmsTransactionType(new VendorAlfaTxObject(), "AlfaTxObject"));
            Assert.False(FFOperations.IsFmsTransactionType(new VendorAlfaTxObject(), "InternalDataReadWriteTxObject"));
            // A plain object gives false even for its own type name, so only the base type's name
            // is expected to match.
            Assert.False(FFOperations.IsFmsTransactionType(new Object(), "Object"));
        }
    }
}
