namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public partial class UserMetadataType
    {
        /// <summary>
        /// Initialises UserMetadatas to an empty set, so a new instance can take metadata without a
        /// null check.
        /// </summary>
        public UserMetadataType()
        {
            this.UserMetadatas = new HashSet<UserMetadata>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        /// <summary>
        /// Virtual lets Entity Framework substitute a lazily loading collection.
        /// </summary>
        public virtual ICollection<UserMetadata> UserMetadatas { get; set; }
    }
}
