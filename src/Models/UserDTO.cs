/*
 * Mirrors User for transfer, with Country as a CountryDTO and metadata as UserMetadataDTO items.
 * Unlike User, nothing here sets UserMetadatas, so it starts null.
 */
using System.Collections.Generic;

namespace JallaZo.Models
{
    public class UserDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public string Company { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public int? CountryId { get; set; }
        public virtual CountryDTO Country { get; set; }
        public virtual ICollection<UserMetadataDTO> UserMetadatas { get; set; }
    }
}
