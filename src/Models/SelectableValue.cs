/*
 * One named option inside the SelectableValueSet given by ValueSetId. Default values and mapping
 * values that refer to this option are collected on it.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class SelectableValue
    {
        /// <summary>
        /// Both collections start empty, so code can add to them on a new instance without first
        /// creating the set.
        /// </summary>
        public SelectableValue()
        {
            this.CategoryFieldDefaultSelectableValues = new HashSet<CategoryFieldDefaultSelectableValue>();
            this.MappingValues = new HashSet<MappingValue>();
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int ValueSetId { get; set; }

        public virtual SelectableValueSet SelectableValueSet { get; set; }
        public virtual ICollection<CategoryFieldDefaultSelectableValue> CategoryFieldDefaultSelectableValues { get; set; }
        public virtual ICollection<MappingValue> MappingValues { get; set; }
    }
}
