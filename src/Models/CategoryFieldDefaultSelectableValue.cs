/*
 * Marks one selectable value as a default for a category field; both sides are reachable as
 * navigations next to their ids.
 */
namespace JallaZo.Models
{
    public class CategoryFieldDefaultSelectableValue
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int SelectableValueId { get; set; }

        public virtual CategoryField CategoryField { get; set; }
        public virtual SelectableValue SelectableValue { get; set; }
    }
}
