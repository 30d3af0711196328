/*
 * Holds only an integer Id and carries no other data.
 */
namespace JallaZo.Models
{
    public class AllegroItemDTO
    {
        public int Id { get; set; }
    }
}
