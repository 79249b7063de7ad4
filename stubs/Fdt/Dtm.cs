// Stand-in for the FDT Group's FDT2 DTM data types (namespaces Fdt.Dtm.*), which no registry serves.
using System;

namespace Fdt.Dtm
{
    /// <summary>
    /// Type of a device.
    /// </summary>
    public class DeviceTypeInfo
    {
        /// <summary>
        /// Device type name.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Device vendor.
        /// </summary>
        public String Vendor { get; set; }

        /// <summary>
        /// Device type version.
        /// </summary>
        public String Version { get; set; }
    }

    /// <summary>
    /// Modification state of the DTM's data.
    /// </summary>
    public enum ModificationInDtm
    {
        /// <summary>
        /// Not modified.
        /// </summary>
        NotModified,

        /// <summary>
        /// Modified.
        /// </summary>
        Modified
    }

    /// <summary>
    /// Modification state of the device's data.
    /// </summary>
    public enum ModificationInDevice
    {
        /// <summary>
        /// Not modified.
        /// </summary>
        NotModified,

        /// <summary>
        /// Modified.
        /// </summary>
        Modified
    }
}

namespace Fdt.Dtm.DataAccess
{
    /// <summary>
    /// Communication address of a device.
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// Bus address.
        /// </summary>
        public String Address { get; set; }
    }
}

namespace Fdt.Dtm.IO
{
    /// <summary>
    /// Cyclic process data of a DTM.
    /// </summary>
    public class ProcessDataInfo
    {
    }
}

namespace Fdt.Dtm.Channels
{
    /// <summary>
    /// Communication channels of a DTM.
    /// </summary>
    public class CommunicationChannelInfo
    {
    }
}

namespace Fdt.Dtm.Network
{
    /// <summary>
    /// Network data of a DTM.
    /// </summary>
    public class NetworkDataInfo
    {
        /// <summary>
        /// Network data items and groups.
        /// </summary>
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; } = new FdtList<NetworkDataItem>();
    }

    /// <summary>
    /// An item of network data.
    /// </summary>
    public abstract class NetworkDataItem
    {
    }

    /// <summary>
    /// A group of network data items.
    /// </summary>
    public class NetworkDataGroup : NetworkDataItem
    {
        /// <summary>
        /// Network data items and groups of the group.
        /// </summary>
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; } = new FdtList<NetworkDataItem>();
    }

    /// <summary>
    /// One network parameter.
    /// </summary>
    public class NetworkData : NetworkDataItem
    {
        /// <summary>
        /// Identifier of the network data.
        /// </summary>
        public String Id { get; set; }

        /// <summary>
        /// Tag value.
        /// </summary>
        public String Tag { get; set; }
    }
}
