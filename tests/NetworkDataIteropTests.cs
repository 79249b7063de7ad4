/*
 * Checks that the network data helpers find an item by Id even when it sits two group levels deep.
 * Comparing reports true for a changed Tag, false for an equal item, and null when the Id is
 * absent or the list is null. Replacing reports whether an item with that Id was found.
 */
using Fdt;
using Fdt.Dtm.Network;
using OEMFDTContainer.DtmInterop.Utilities;
using Xunit;

namespace OEMFDTContainer.DtmInteropUtilities.Tests
{
    public class NetworkDataIteropTests
    {
        /// <summary>
        /// Puts Id "1" at the top level and Id "2" inside a group that is itself inside a group, so
        /// matching "2" needs a search through nested groups.
        /// </summary>
        private static NetworkDataInfo CreateNetworkDataInfo()
        {
            var inner = new NetworkDataGroup();
            inner.NetworkDataItems.Add(new NetworkData { Id = "2", Tag = "AI-1" });
            var outer = new NetworkDataGroup();
            outer.NetworkDataItems.Add(inner);
            var info = new NetworkDataInfo();
            info.NetworkDataItems.Add(new NetworkData { Id = "1", Tag = "TT302-1" });
            info.NetworkDataItems.Add(outer);
            return info;
        }

        [Fact]
        public void CheckForChanges_ComparesTheItemFoundInNestedGroups()
        {
            NetworkDataInfo info = CreateNetworkDataInfo();

            Assert.True(NetworkDataIterop.CheckForChanges(info, new NetworkData { Id = "2", Tag = "AI-2" }));
            Assert.False(NetworkDataIterop.CheckForChanges(info, new NetworkData { Id = "2", Tag = "AI-1" }));
            Assert.Null(NetworkDataIterop.CheckForChanges(info, new NetworkData { Id = "3", Tag = "AI-1" }));
            // A null list gives null, the same result as an Id that is not found.
            Assert.Null(NetworkDataIterop.CheckForChanges((FdtList<NetworkDataItem>)null, new NetworkData { Id = "1" }));
        }

        [Fact]
        public void ReplaceNetworkData_ReplacesTheItemInNestedGroups()
        {
            NetworkDataInfo info = CreateNetworkDataInfo();

            Assert.True(NetworkDataIterop.ReplaceNetworkData(info, new NetworkData { Id = "2", Tag = "AI-2" }));
            // After replacement the stored item carries Tag "AI-2", so comparing with that same
            // value reports no change.
            Assert.False(NetworkDataIterop.CheckForChanges(info, new NetworkData { Id = "2", Tag = "AI-2" }));
            // Id "3" exists nowhere in the tree, so nothing is replaced and the call returns
            // false.
            Assert.False(NetworkDataIterop.ReplaceNetworkData(info, new NetworkData { Id = "3", Tag = "AI-3" }));
        }
    }
}
