/*
 * A named mapping between one SelectableValueSet and one KeyValueSet, and both ids are required.
 * MappingValues holds the selectable-to-key pairs, and the Allegro and Shopee collections link the
 * set onward.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class MappingValueSet
    {
        /// <summary>
        /// All three collections start empty. With lazy loading off they stay empty until loaded,
        /// so an empty collection does not prove that no rows exist.
        /// </summary>
        public MappingValueSet()
        {
            this.AllegroMappingValueSets = new HashSet<AllegroMappingValueSet>();
            this.MappingValues = new HashSet<MappingValue>();
            this.ShopeeMappingValueSets = new HashSet<ShopeeMappingValueSet>();    
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
        public int SelectableValueSetId { get; set; }
        public int KeyValueSetId { get; set; }
    
        public virtual KeyValueSet KeyValueSet { get; set; }
        public virtual SelectableValueSet SelectableValueSet { get; set; }
        public virtual ICollection<AllegroMappingValueSet> AllegroMappingValueSets { get; set; }
        public virtual ICollection<MappingValue> MappingValues { get; set; }
        public virtual ICollection<ShopeeMappingValueSet> ShopeeMappingValueSets { get; set; }
    }
}
