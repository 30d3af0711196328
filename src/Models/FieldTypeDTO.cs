/*
 * Field type Id, InternalName and Name, without the entity's Fields collection.
 */
namespace JallaZo.Models {
    public class FieldTypeDTO {
        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
    }

  
}
