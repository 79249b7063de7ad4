// Stand-in for the FDT Group's FDT2 common components (namespace Fdt), which no registry serves.
using System.Collections.Generic;

namespace Fdt
{
    /// <summary>
    /// List of FDT data types.
    /// </summary>
    public class FdtList<T> : List<T>
    {
    }
}
