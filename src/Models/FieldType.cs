/*
 * Field type with names and the Fields of that type. The constructor starts that collection empty,
 * so it is never null.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class FieldType
    {
        public FieldType()
        {
            this.Fields = new HashSet<Field>();
        }
    
        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Field> Fields { get; set; }
    }
}
