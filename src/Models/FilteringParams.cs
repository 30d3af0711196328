/*
 * Filter text. FilterBy starts as an empty string rather than null.
 */
namespace JallaZo.Models {
    public class FilteringParams {
        public string FilterBy { get; set; } = "";
    }
}
