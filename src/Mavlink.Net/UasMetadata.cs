/*
 * Plain containers describing a message, its fields and the enums behind them, so callers can list
 * and label fields without knowing the message class; a field's Name is used to find the matching
 * property by reflection.
 */
namespace MavLinkNet
{
    using System.Collections.Generic;

    public class UasMessageMetadata
    {
        public string Description { get; set; }

        public List<UasFieldMetadata> Fields { get; } = new List<UasFieldMetadata>();
    }

    public class UasFieldMetadata
    {
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// 1 for a scalar; the array length otherwise.
        /// </summary>
        public int NumElements { get; set; }

        public UasEnumMetadata EnumMetadata { get; set; }
    }

    public class UasEnumMetadata
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public List<UasEnumEntryMetadata> Entries { get; } = new List<UasEnumEntryMetadata>();
    }

    public class UasEnumEntryMetadata
    {
        public int Value { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
