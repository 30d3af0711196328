/*
 * Group Id and MainOrderId only, without the entity's order navigations.
 */
namespace JallaZo.Models {
    public class GroupDTO {
        public int Id { get; set; }
        public int MainOrderId { get; set; }
    }
}
