/*
 * One entry of a mapping value set. It pairs a SelectableValueId with a KeyValueId, with
 * navigations to both and to the owning MappingValueSet.
 */
using System.Web;

namespace JallaZo.Models
{
    public class MappingValue
    {
        public int Id { get; set; }
        public int MappingValueSetId { get; set; }
        public int SelectableValueId { get; set; }
        public int KeyValueId { get; set; }
    
        public virtual KeyValue KeyValue { get; set; }
        public virtual MappingValueSet MappingValueSet { get; set; }
        public virtual SelectableValue SelectableValue { get; set; }
    }
}
