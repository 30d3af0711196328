/*
 * Defines one text metadata item for a shipment type. It has Obligatory and Displayable flags, an
 * InternalName beside the display Name, and an optional MaxLength.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class ShipmentTypeMetadataString
    {
        public ShipmentTypeMetadataString()
        {
            // Starts empty, so values can be attached to a new definition at once.
            this.ShipmentMetadataStrings = new HashSet<ShipmentMetadataString>();
        }

        public int Id { get; set; }
        public int ShipmentTypeId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public bool Obligatory { get; set; }
        public bool Displayable { get; set; }
        public string InternalName { get; set; }
        /// <summary>
        /// Nullable, so a definition can have no stored length limit.
        /// </summary>
        public Nullable<int> MaxLength { get; set; }

        public virtual ICollection<ShipmentMetadataString> ShipmentMetadataStrings { get; set; }
        public virtual ShipmentType ShipmentType { get; set; }
    }
}
