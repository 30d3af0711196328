/*
 * Section record with Name and InternalName strings and no navigations.
 */
namespace JallaZo.Models
{
    
    public class Section
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
    }
}
