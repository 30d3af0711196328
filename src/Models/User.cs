/*
 * Models a user with names, company, city, phone, email, an optional Country and a set of
 * UserMetadata rows.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class User
    {
        /// <summary>
        /// UserMetadatas starts as an empty HashSet, so a new user's collection is never null.
        /// </summary>
        public User()
        {
            this.UserMetadatas = new HashSet<UserMetadata>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public string Company { get; set; }
        public string City { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public Nullable<int> CountryId { get; set; }
    
        public virtual Country Country { get; set; }
        public virtual ICollection<UserMetadata> UserMetadatas { get; set; }
    }
}
