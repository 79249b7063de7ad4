/*
 * Round-trips DTM parameter data through the FF H1 DTM parameter transformer. The transformer
 * comes from the manager that TransformerManagerTests.Register builds. The sample XML is read into
 * DtmParameterData and checked, then written back with a new GUI label. The written XML is read
 * again and must give the same values.
 */
using System;
using Fdt.Dtm;
using Fdt.Dtm.Network;
using Fdt.Transformers;
using OEMFDTContainer.DtmInterop.Utilities;
using Xunit;

namespace OEMFDTContainer.DtmInteropUtilities.Tests
{
    public class DtmParameterDataTests
    {
        /// <summary>
        /// The Modification element has no inDevice attribute, so ModificationInDevice is expected
        /// to be null. The second Data entry sits two Group levels deep, which tests nested network
        /// data.
        /// </summary>
        internal const String ParametersXml = "<DtmParameter systemGuiLabel=\"FF H1\"><DeviceType name=\"TT302\" vendor=\"Smar\" version=\"2.1\"/>" +
            "<Modification inDtm=\"Modified\"/><ActiveProtocol id=\"5dd27b22-bd57-472c-86a3-1df33985dc92\"/><ActiveProtocol id=\"7c1a9e52-4b0d-4f3e-8a61-2d5c9b7e0f34\"/>" +
            "<Address value=\"17\"/><NetworkData><Data id=\"1\" tag=\"TT302-1\"/><Group><Group><Data id=\"2\" tag=\"AI-1\"/></Group></Group></NetworkData></DtmParameter>";

        private static void AssertSampleValues(DtmParameterData data)
        {
            Assert.Equal("TT302", data.DeviceTypeInfo.Name);
            Assert.Equal(ModificationInDtm.Modified, data.ModificationInDtm);
            Assert.Null(data.ModificationInDevice);
            // The two protocol identifiers must come back in the order of the ActiveProtocol
            // elements.
            Assert.Equal(new[] { FFOperations.FFH1ProtocolId, TransformerManagerTests.OtherProtocolId }, data.ActiveProtocols);
            Assert.Equal("17", data.AddressInfo.Address);
            // Expects false for an item matching the Data entry that is nested inside two groups.
            Assert.False(NetworkDataIterop.CheckForChanges(data.NetworkDataInfo, new NetworkData { Id = "2", Tag = "AI-1" }));
        }

        [Fact]
        public void CreateFromXml_AndCreateXml_CarryTheParameterDataThroughTheTransformer()
        {
            DtmParameterSchemaTransformer transformer = TransformerManagerTests.Register().GetDtmParameterSchemaTransformer(FFOperations.FFH1ProtocolId);

            DtmParameterData data = DtmParameterData.CreateFromXml(transformer, ParametersXml);
            AssertSampleValues(data);
            String xml = data.CreateXml(transformer, "FF H1 device");

            Assert.Contains("systemGuiLabel=\"FF H1 device\"", xml);
            // Reading the written XML must give the same values, so nothing is lost on the way out
            // and back.
            AssertSampleValues(DtmParameterData.CreateFromXml(transformer, xml));
        }
    }
}
