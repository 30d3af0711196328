/*
 * A store, with its per-supplier margins, its product entries and the Allegro template store
 * fields that refer to it.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class Store
    {
        /// <summary>
        /// The three collections start empty on a new store.
        /// </summary>
        public Store()
        {
            this.StoreMargins = new HashSet<StoreMargin>();
            this.ProductStores = new HashSet<ProductStore>();
            this.AllegroCategoryTemplateStoreFields = new HashSet<AllegroCategoryTemplateStoreField>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<StoreMargin> StoreMargins { get; set; }
        public virtual ICollection<ProductStore> ProductStores { get; set; }
        public virtual ICollection<AllegroCategoryTemplateStoreField> AllegroCategoryTemplateStoreFields { get; set; }
    }
}
