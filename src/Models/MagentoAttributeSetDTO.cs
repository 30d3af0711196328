/*
 * Magento attribute set Id and Name, without collections.
 */
namespace JallaZo.Models {
    public class MagentoAttributeSetDTO {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
