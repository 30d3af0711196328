/*
 * Mirrors ShippingAddress for transfer, with Country as a CountryDTO and no Orders collection.
 */
namespace JallaZo.Models
{
    public class ShippingAddressDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public int? CountryId { get; set; }
        public virtual CountryDTO Country { get; set; }
    }
}
