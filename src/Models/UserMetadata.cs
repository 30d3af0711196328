/*
 * Entity and DTOs for typed metadata values attached to users. The metadata DTO copies the scalar
 * fields without the User navigation, and the type DTO pairs an id with a name.
 */
namespace JallaZo.Models
{
    public class UserMetadata
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Value { get; set; }
        public int TypeId { get; set; }
    
        public virtual User User { get; set; }
    }
    public class UserMetadataDTO
	{
		public int Id { get; set; }
		public int UserId { get; set; }
		public string Value { get; set; }

        public int TypeId { get; set; }
	}
	public class UserMetadataTypeDTO
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
