/*
 * Entity for the AllegroLoginData table: single reads and PUT return it whole, while list reads
 * and PATCH pass through a DTO.
 */
namespace JallaZo.Models
{
    using System;
    
    public partial class AllegroLoginData
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a row may exist without a store; Store is then null.
        /// </summary>
        public Nullable<int> StoreId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string HashPassword { get; set; }
        public string ApiKey { get; set; }
        public string RestClientId { get; set; }
        public string RestClientSecret { get; set; }
        public string RestApiKey { get; set; }
        public string RestRedirectUri { get; set; }
        public string RestAccessToken { get; set; }
        public string RestRefreshToken { get; set; }
        /// <summary>
        /// Unlike StoreId, SellerId is not nullable and defaults to 0 when unset.
        /// </summary>
        public int SellerId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
    
        public virtual Store Store { get; set; }
    }
}
