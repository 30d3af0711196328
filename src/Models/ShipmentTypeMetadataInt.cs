/*
 * Defines one integer metadata item for a shipment type. It has Obligatory and Displayable flags,
 * an InternalName beside the display Name, and an optional MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class ShipmentTypeMetadataInt
    {
        public ShipmentTypeMetadataInt()
        {
            // Starts empty, so values can be attached to a new definition at once.
            this.ShipmentMetadataInts1 = new HashSet<ShipmentMetadataInt>();
        }
    
        public int Id { get; set; }
        public int ShipmentTypeId { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
        public bool Obligatory { get; set; }
        public bool Displayable { get; set; }
        public string InternalName { get; set; }
        /// <summary>
        /// Nullable, so a definition can have no stored maximum.
        /// </summary>
        public Nullable<int> MaxValue { get; set; }
    
        public virtual ShipmentType ShipmentType { get; set; }
        public virtual ICollection<ShipmentMetadataInt> ShipmentMetadataInts1 { get; set; }
    }
}
