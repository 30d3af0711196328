/*
 * Country Id, Name and ISO3166_1_alfa_2 only, without the entity's related collections.
 */
namespace JallaZo.Models {
    public class CountryDTO {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ISO3166_1_alfa_2 { get; set; }
    }
}
