/*
 * Holds one Template string per AllegroCategoryId, with no local navigation.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryTemplate
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public string Template { get; set; }
    }
}
