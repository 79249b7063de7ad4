using System;
using System.Linq;
using Fdt.Dtm.Network;

namespace OEMFDTContainer.DtmInterop.Utilities
{
    /// <summary>
    /// This class provides methods for network parameters and tag management
    /// </summary>
    public static class NetworkDataIterop
    {
        /// <summary>
        /// Check a the content (tag values) of a networkDataInfo against its source networkData. Return true if changes were done.
        /// </summary>
        /// <param name="networkDataInfo">a NetworkDataInfo information</param>
        /// <param name="networkData">a NetworkData object to check</param>
        /// <returns>null in case of the given networkData has already been deleted, false/true otherwise</returns>
        public static Boolean? CheckForChanges(NetworkDataInfo networkDataInfo, NetworkData networkData)
        {
            if (networkDataInfo == null)
            {
                throw new ArgumentNullException("networkDataInfo");
            }
            if (networkData == null)
            {
                throw new ArgumentNullException("networkData");
            }

            // Null items, or no item with networkData's Id at any depth, give null. So a null
            // result also covers an empty or missing item list.
            return CheckForChanges(networkDataInfo.NetworkDataItems, networkData);
        }

        /// <summary>
        /// Check a the content (tag values) of a networkDataInfo against its source networkData. Return true if changes were done.
        /// </summary>
        /// <param name="items">the FdtList of NetworkDataItems to check</param>
        /// <param name="networkData">a NetworkData object to check</param>
        /// <returns>null in case of the given networkData has already been deleted, false/true otherwise</returns>
        public static Boolean? CheckForChanges(Fdt.FdtList<NetworkDataItem> items, NetworkData networkData)
        {
            if (items == null)
            {
                return null;
            }

            // 1. Search for the toplevel network data which is right 
            var searchedItem = items.FirstOrDefault(i => (i is NetworkData) && ((NetworkData)i).Id == networkData.Id);
            // Only the first NetworkData with this Id on this level is compared, and a match on
            // this level wins over every subgroup.
            if (searchedItem != null)
            {
                // True means the stored item differs from networkData in some public property.
                // False means every public property matches.
                return !AreEqualByPublicProperties(searchedItem, networkData);
            }

            // 2. Search for the correct network data in all sub network data groups
            foreach (var subGroup in items.OfType<NetworkDataGroup>())
            {
                // Groups are searched depth-first in list order. A null result only means the Id
                // is not in this group, so the search goes on with the next group.
                var tmpResult = CheckForChanges(subGroup.NetworkDataItems, networkData);
                if (tmpResult != null)
                {
                    return tmpResult;
                }
            }

            // 3. No network data with the given reference found
            return null;
        }

        /// <summary>
        /// Replace a network data in a networkDataInfo with the given network data object.
        /// </summary>
        /// <param name="networkDataInfo">a NetworkDataInfo information</param>
        /// <param name="networkData">a NetworkData object to check</param>
        /// <returns>true in case of success, false otherwise</returns>
        public static Boolean ReplaceNetworkData(NetworkDataInfo networkDataInfo, NetworkData networkData)
        {
            if (networkDataInfo == null)
            {
                throw new ArgumentNullException("networkDataInfo");
            }
            if (networkData == null)
            {
                throw new ArgumentNullException("networkDataInfoNew");
            }

            // Returns false when no item with networkData's Id exists at any depth, and nothing is
            // added then.
            return ReplaceNetworkData(networkDataInfo.NetworkDataItems, networkData);
        }

        /// <summary>
        /// Replace the given network data with the corresponding network data object in the given groups FdtList.
        /// </summary>
        /// <param name="items">a FdtList of network data groups, where the given networkData will be searched</param>
        /// <param name="networkData">a NetworkData object which should be updated in the group structure</param>
        /// <returns>true in case of success, false otherwise</returns>
        private static Boolean ReplaceNetworkData(Fdt.FdtList<NetworkDataItem> items, NetworkData networkData)
        {
            if (items == null)
            {
                return false;
            }

            // 1. Search for the toplevel network data which is right 
            var searchedItem = items.FirstOrDefault(i => (i is NetworkData) && ((NetworkData)i).Id == networkData.Id);
            // If there is no match on this level, Any below stops at the first subgroup that
            // replaced the item, so at most one item is replaced per call.
            if (searchedItem != null)
            {
                // Remove plus Add moves the replacement to the end of its list, so the order of
                // the items changes.
                items.Remove(searchedItem);
                items.Add(networkData);
                return true;
            }

            // 2. Search for the correct network data in all sub network data groups
            return items.OfType<NetworkDataGroup>().Any(subGroup => NetworkDataIterop.ReplaceNetworkData(subGroup.NetworkDataItems, networkData));
        }


        /// <summary>
        /// Compare two objects on a public properties basis. Can be used as substitution of the missing
        /// reflection inbuild equal on generic C# classes (which uss references to all properties).
        /// </summary>
        /// <param name="first">First object to compare</param>
        /// <param name="second">Second object to compare</param>
        /// <returns>true if objects are equal, false otherwise</returns>
        static Boolean AreEqualByPublicProperties(object first, object second)
        {
            // Equality is structural. Two nulls are equal, and runtime types must match exactly,
            // so a subclass instance is unequal. Value types and strings use Equals, and any other
            // object is compared through each public instance getter.
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;

            var type1 = first.GetType();
            if (type1 != second.GetType())
                return false;

            //No need to look further when the objects are value types or strings
            if (type1.IsValueType || type1 == typeof(string))
                return first.Equals(second);

            // Each property value goes through this method again, so nested objects are compared
            // by their own public getters rather than by reference.
            foreach (var property in type1.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Instance))
            {
                var method = property.GetGetMethod();
                var value1 = method.Invoke(first, null);
                var value2 = method.Invoke(second, null);
                if (!AreEqualByPublicProperties(value1, value2)) //recursion
                {
                    return false;
                }
            }

            return true;
        }
    }
}
