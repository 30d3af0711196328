/*
 * A named list of options with an InternalName beside its display Name. The fields using the list,
 * its options and its mapping value sets all hang off it.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class SelectableValueSet
    {
        /// <summary>
        /// The three collections start empty, so a new set can take items at once.
        /// </summary>
        public SelectableValueSet()
        {
            this.Fields = new HashSet<Field>();
            this.SelectableValues = new HashSet<SelectableValue>();
            this.MappingValueSets = new HashSet<MappingValueSet>();
        }

        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }

        public virtual ICollection<Field> Fields { get; set; }
        public virtual ICollection<SelectableValue> SelectableValues { get; set; }
        public virtual ICollection<MappingValueSet> MappingValueSets { get; set; }
    }
}
