/*
 * A named set of key/value entries, holding the KeyValues it contains and the MappingValueSets
 * that refer to it.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class KeyValueSet
    {
        /// <summary>
        /// Both collections start empty, so they are never null.
        /// </summary>
        public KeyValueSet()
        {
            this.KeyValues = new HashSet<KeyValue>();
            this.MappingValueSets = new HashSet<MappingValueSet>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
    
        public virtual ICollection<KeyValue> KeyValues { get; set; }
        public virtual ICollection<MappingValueSet> MappingValueSets { get; set; }
    }
}
