/*
 * Runs one xUnit fact per OData entity set. Every fact except Categories hands Service.Crud four
 * things: the set name, a body that creates a row, a body that changes exactly one property, and
 * zero or more names. Where the model is shown, those names match the entity's navigation
 * properties, as Mappings passes Mapping's Product, Supplier and SupplierProduct. When a row
 * points at another row by id, that row is made first with Service.Row, Service.Product or a Rows
 * helper, and the returned int goes into the create body. The Categories fact spells out its
 * create, list and delete steps itself.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace JallaZo.Tests
{
    /// <summary>One test a CRUD job: the set's actions through the started service.</summary>
    public class CrudJobTests
    {
        [Fact]
        public void AllegroCategoryFields()
        {
            // The row is created with AllegroFieldId 1, the patch sets it to 7, and CategoryField
            // is the only name passed.
            Service.Crud("AllegroCategoryFields", new { AllegroFieldId = 1, AllegroCategoryId = 2, CategoryFieldId = 1 }, new { AllegroFieldId = 7 }, "CategoryField");
        }

        [Fact]
        public void AllegroCategoryMappings()
        {
            // The patch moves AllegroCategoryId from 3 to 4, while CategoryId stays 1.
            Service.Crud("AllegroCategoryMappings", new { CategoryId = 1, AllegroCategoryId = 3 }, new { AllegroCategoryId = 4 }, "Category");
        }

        [Fact]
        public void AllegroCategoryTemplateBoolFields()
        {
            // The create body sets both TrueValue and FalseValue, but the patch changes only
            // TrueValue, from Tak to Yes.
            Service.Crud("AllegroCategoryTemplateBoolFields", new { AllegroCategoryId = 1, CategoryFieldId = 1, AllegroCategoryTemplateFieldId = 1, TrueValue = "Tak", FalseValue = "Nie" },
                new { TrueValue = "Yes" }, "CategoryField");
        }

        [Fact]
        public void AllegroCategoryTemplateFields()
        {
            // Uses the same ids as the bool-field fact except AllegroCategoryTemplateFieldId 2,
            // and patches AllegroCategoryId to 5.
            Service.Crud("AllegroCategoryTemplateFields", new { AllegroCategoryId = 1, CategoryFieldId = 1, AllegroCategoryTemplateFieldId = 2 }, new { AllegroCategoryId = 5 }, "CategoryField");
        }

        [Fact]
        public void AllegroCategoryTemplateStoreFields()
        {
            // StoreId is whatever Rows.Store returns, called while the create body is built.
            Service.Crud("AllegroCategoryTemplateStoreFields", new { AllegroCategoryId = 1, AllegroCategoryTemplateFieldId = 1, StoreId = Rows.Store(), StoreValue = "a" },
                new { StoreValue = "b" }, "Store");
        }

        [Fact]
        public void AllegroCategoryTemplates()
        {
            // No names follow the bodies here; the patch replaces the Template string.
            Service.Crud("AllegroCategoryTemplates", new { AllegroCategoryId = 1, Template = "<p/>" }, new { Template = "<div/>" });
        }

        [Fact]
        public void AllegroIgnoredFields()
        {
            // This fact also passes no names; AllegroFieldId goes from 1 to 3.
            Service.Crud("AllegroIgnoredFields", new { AllegroFieldId = 1, AllegroCategoryId = 2 }, new { AllegroFieldId = 3 });
        }

        [Fact]
        public void AllegroLoginDatas()
        {
            // StoreId again comes from Rows.Store; the patch changes Login from seller to shop.
            Service.Crud("AllegroLoginDatas", new { StoreId = Rows.Store(), Login = "seller", SellerId = 1 }, new { Login = "shop" }, "Store");
        }

        [Fact]
        public void AllegroMappingValueSets()
        {
            // MappingValueSetId is taken from Rows.MappingValueSet, matching the MappingValueSet
            // name passed last.
            Service.Crud("AllegroMappingValueSets", new { AllegroFieldId = 1, AllegroCategoryId = 2, MappingValueSetId = Rows.MappingValueSet() }, new { AllegroFieldId = 3 }, "MappingValueSet");
        }

        [Fact]
        public void Categories()
        {
            // The POST must answer 201, and the new row's Id is read from the response as an int.
            int id = (int)Service.Send(HttpMethod.Post, "odata/Categories", new { InternalName = "bikes", Name = "Bikes", ParentCategoryId = 1 }, HttpStatusCode.Created)["Id"];
            // The list's value array must hold the new Id with ParentCategoryId 1, as posted.
            Assert.Contains(Service.Get("odata/Categories")["value"], c => (int)c["Id"] == id && (int)c["ParentCategoryId"] == 1);
            // The key goes in parentheses after the set name; the delete sends no body and expects
            // 204.
            Service.Send(HttpMethod.Delete, "odata/Categories(" + id + ")", null, HttpStatusCode.NoContent);
            // A second GET checks that the row is really gone from the set, beyond the 204 answer.
            Assert.DoesNotContain(Service.Get("odata/Categories")["value"], c => (int)c["Id"] == id);
        }

        [Fact]
        public void CategoryFieldDefaultKeyValues()
        {
            // Key stays size, while the patch changes Value from XL to XXL.
            Service.Crud("CategoryFieldDefaultKeyValues", new { CategoryFieldId = 1, Key = "size", Value = "XL" }, new { Value = "XXL" }, "CategoryField");
        }

        [Fact]
        public void CategoryFieldDefaultSelectableValues()
        {
            // The value set is made first, since the selectable value below needs its id as
            // ValueSetId.
            int set = Service.Row("SelectableValueSet", new { InternalName = "sizes", Name = "Sizes" });
            int value = Service.Row("SelectableValue", new { Name = "XL", ValueSetId = set });
            // The two names, CategoryField and SelectableValue, match the two ids in the create
            // body; the patch moves CategoryFieldId from 1 to 5.
            Service.Crud("CategoryFieldDefaultSelectableValues", new { CategoryFieldId = 1, SelectableValueId = value }, new { CategoryFieldId = 5 }, "CategoryField", "SelectableValue");
        }

        [Fact]
        public void CategoryFieldDefaultValueBools()
        {
            // Value goes from true to false, which is also the default a bool takes.
            Service.Crud("CategoryFieldDefaultValueBools", new { CategoryFieldId = 1, Value = true }, new { Value = false }, "CategoryField");
        }

        [Fact]
        public void CategoryFieldDefaultValueDoubles()
        {
            // 1.5 and 2.5 are exactly representable as doubles, so no rounding enters their JSON
            // round trip.
            Service.Crud("CategoryFieldDefaultValueDoubles", new { CategoryFieldId = 1, Value = 1.5 }, new { Value = 2.5 }, "CategoryField");
        }

        [Fact]
        public void CategoryFieldDefaultValueInts()
        {
            // Value goes from 1 to 2.
            Service.Crud("CategoryFieldDefaultValueInts", new { CategoryFieldId = 1, Value = 1 }, new { Value = 2 }, "CategoryField");
        }

        [Fact]
        public void CategoryFieldDefaultValueStrings()
        {
            // Value goes from red to blue.
            Service.Crud("CategoryFieldDefaultValueStrings", new { CategoryFieldId = 1, Value = "red" }, new { Value = "blue" }, "CategoryField");
        }

        [Fact]
        public void MagentoAttributeSetMappings()
        {
            // The patch moves MagentoAttributeSetId from the first set to the second, so both rows
            // are made before Crud runs.
            int first = Service.Row("MagentoAttributeSet", new { Name = "Default" });
            int second = Service.Row("MagentoAttributeSet", new { Name = "Bikes" });
            Service.Crud("MagentoAttributeSetMappings", new { CategoryId = 1, MagentoAttributeSetId = first }, new { MagentoAttributeSetId = second }, "Category", "MagentoAttributeSet");
        }

        [Fact]
        public void MagentoAttributeSets()
        {
            // This set has no foreign keys and takes no names; Name goes from Default to Bikes.
            Service.Crud("MagentoAttributeSets", new { Name = "Default" }, new { Name = "Bikes" });
        }

        [Fact]
        public void MagentoCategoryMappings()
        {
            // MagentoCategoryId goes from 10 to 11, while CategoryId stays 1.
            Service.Crud("MagentoCategoryMappings", new { CategoryId = 1, MagentoCategoryId = 10 }, new { MagentoCategoryId = 11 }, "Category");
        }

        [Fact]
        public void MagentoProductMappings()
        {
            // Two products are made: this one becomes ProductId, and the one below becomes
            // MagentoProductId.
            int product = Service.Product("Mapped bike");
            // 2.5m is a decimal, the type of MagentoProductMappingDTO.Price; the patch changes
            // only Qty, from 1 to 3.
            Service.Crud("MagentoProductMappings", new { MagentoProductId = Service.Product("Magento bike"), ProductId = product, Qty = 1, Price = 2.5m, ImageFilename = "bike.jpg" },
                new { Qty = 3 }, "Product");
        }

        [Fact]
        public void Mappings()
        {
            // One supplier id feeds both the supplier product and the mapping, so the two agree on
            // the supplier.
            int supplier = Rows.Supplier();
            // This row sets the scalar fields SupplierProductDTO declares, except Id, Url,
            // ImageUrl and EAN.
            int supplierProduct = Service.Row("SupplierProduct", new
            {
                Code = "S1", Name = "Bike", Price = 10m, Qty = 5, Available = true, SupplierId = supplier, Enabled = true, AllowUpdatePrice = false
            });
            // The patch points ProductId at a second product, and the three names match Mapping's
            // navigation properties.
            Service.Crud("Mappings", new { ProductId = Service.Product("Bike"), SupplierProductId = supplierProduct, SupplierId = supplier },
                new { ProductId = Service.Product("Other bike") }, "Product", "Supplier", "SupplierProduct");
        }

        [Fact]
        public void PaymentMetadataLongs()
        {
            // The payment needs an order, which is built from the id Rows.Section returns.
            int payment = Service.Row("Payment", new { PaymentTypeId = 1, OrderId = Rows.Order(Rows.Section()), Amount = 1m, PaymentStatusId = 1 });
            int type = Service.Row("PaymentMetadataType", new { Name = "Transaction", InternalName = "transaction" });
            // Value is a long and goes from 5L to 6L.
            Service.Crud("PaymentMetadataLongs", new { PaymentId = payment, Value = 5L, TypeId = type }, new { Value = 6L }, "Payment", "PaymentMetadataType");
        }

        [Fact]
        public void PaymentMetadataStrings()
        {
            // The setup matches the long metadata fact, but Value is a string going from a to b.
            int payment = Service.Row("Payment", new { PaymentTypeId = 1, OrderId = Rows.Order(Rows.Section()), Amount = 1m, PaymentStatusId = 1 });
            int type = Service.Row("PaymentMetadataType", new { Name = "Title", InternalName = "title" });
            Service.Crud("PaymentMetadataStrings", new { PaymentId = payment, Value = "a", TypeId = type }, new { Value = "b" }, "Payment", "PaymentMetadataType");
        }

        [Fact]
        public void PaymentMetadataTypes()
        {
            // Name changes from Title to Caption, while InternalName stays title.
            Service.Crud("PaymentMetadataTypes", new { Name = "Title", InternalName = "title" }, new { Name = "Caption" }, "PaymentMetadataLongs");
        }

        [Fact]
        public void Payments()
        {
            // PaymentTypeId and PaymentStatusId are literal 1s rather than rows made here; Amount
            // goes from 10 to 20.
            Service.Crud("Payments", new { PaymentTypeId = 1, OrderId = Rows.Order(Rows.Section()), Amount = 10m, PaymentStatusId = 1 }, new { Amount = 20m },
                "Order", "PaymentStatus", "PaymentType");
        }

        [Fact]
        public void ProductFieldBools()
        {
            // Every ProductField fact makes its own product through Service.Product for ProductId;
            // here Value goes from true to false.
            Service.Crud("ProductFieldBools", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = true }, new { Value = false }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldDoubles()
        {
            Service.Crud("ProductFieldDoubles", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = 1.5 }, new { Value = 2.5 }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldImages()
        {
            // Value is a string, a.jpg then b.jpg, since ProductFieldImage stores it as a string.
            Service.Crud("ProductFieldImages", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = "a.jpg" }, new { Value = "b.jpg" }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldInts()
        {
            Service.Crud("ProductFieldInts", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = 1 }, new { Value = 2 }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldKeyValues()
        {
            // ProductFieldKeyValue.Value is an int, so plain 1 and 2 are posted.
            Service.Crud("ProductFieldKeyValues", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = 1 }, new { Value = 2 }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldSelectableValues()
        {
            Service.Crud("ProductFieldSelectableValues", new { CategoryFieldId = 1, ProductId = Service.Product("Bike"), Value = 1 }, new { Value = 2 }, "CategoryField", "Product");
        }

        [Fact]
        public void ProductFieldStrings()
        {
            // CategoryFieldId is 5 here instead of the 1 the other ProductField facts use; the
            // string Value goes from 590 to 591.
            Service.Crud("ProductFieldStrings", new { CategoryFieldId = 5, ProductId = Service.Product("Bike"), Value = "590" }, new { Value = "591" }, "CategoryField", "Product");
        }

        [Fact]
        public void SalesDocumentTypes()
        {
            // The Type string goes from Invoice to Receipt.
            Service.Crud("SalesDocumentTypes", new { Type = "Invoice" }, new { Type = "Receipt" }, "SalesDocuments");
        }

        [Fact]
        public void SalesDocuments()
        {
            // A document type row is made first, so DocumentTypeId refers to an existing id.
            int type = Service.Row("SalesDocumentType", new { Type = "Invoice" });
            // Order and SalesDocumentType match SalesDocument's navigation properties;
            // DocumentNumber goes from FV/1 to FV/2.
            Service.Crud("SalesDocuments", new { OrderId = Rows.Order(Rows.Section()), DocumentNumber = "FV/1", DocumentTypeId = type }, new { DocumentNumber = "FV/2" },
                "Order", "SalesDocumentType");
        }

        [Fact]
        public void SelectableValueSets()
        {
            // Name changes from Colors to Colours, while InternalName stays colors.
            Service.Crud("SelectableValueSets", new { InternalName = "colors", Name = "Colors" }, new { Name = "Colours" }, "Fields", "SelectableValues");
        }

        [Fact]
        public void SelectableValues()
        {
            // The set is made first, and its id becomes the value's ValueSetId.
            int set = Service.Row("SelectableValueSet", new { InternalName = "colors", Name = "Colors" });
            Service.Crud("SelectableValues", new { Name = "red", ValueSetId = set }, new { Name = "blue" }, "SelectableValueSet");
        }

        [Fact]
        public void ShipmentMetadataInts()
        {
            // One shipment type id serves both the metadata row and the shipment, so they belong
            // to the same type.
            int type = Rows.ShipmentType();
            // InternalName and MaxValue are left unset on this metadata row.
            int metadata = Service.Row("ShipmentTypeMetadataInt", new { ShipmentTypeId = type, Name = "Weight", Value = 0, Obligatory = false, Displayable = true });
            Service.Crud("ShipmentMetadataInts", new { ShipmentId = Rows.Shipment(1m, "T", type), ShipmentTypeMetadataIntId = metadata, Value = 1 }, new { Value = 2 }, "Shipment");
        }

        [Fact]
        public void ShipmentMetadataStrings()
        {
            int type = Rows.ShipmentType();
            // Value is the empty string, and InternalName and MaxLength are left unset.
            int metadata = Service.Row("ShipmentTypeMetadataString", new { ShipmentTypeId = type, Name = "Point", Value = "", Obligatory = false, Displayable = true });
            Service.Crud("ShipmentMetadataStrings", new { ShipmentId = Rows.Shipment(1m, "T", type), ShipmentTypeMetadataStringId = metadata, Value = "WAW01" },
                new { Value = "WAW02" }, "Shipment", "ShipmentTypeMetadataString");
        }

        [Fact]
        public void ShipmentTypes()
        {
            // ShipmentName changes, while ShipmentCode stays UPS.
            Service.Crud("ShipmentTypes", new { ShipmentCode = "UPS", ShipmentName = "UPS" }, new { ShipmentName = "UPS Standard" }, "Shipments", "ShipmentTypeMetadataStrings");
        }

        [Fact]
        public void Shipments()
        {
            // ShipmentTypeId comes from Rows.ShipmentType, and four names follow, more than in any
            // other fact.
            Service.Crud("Shipments", new { Amount = 12m, ShipmentTypeId = Rows.ShipmentType(), TrackNumber = "T1" }, new { TrackNumber = "T2" },
                "Orders", "ShipmentType", "ShipmentMetadataStrings", "ShipmentMetadataInts");
        }

        [Fact]
        public void ShippingAddresses()
        {
            // The country row is made first, and its id fills the address's nullable CountryId.
            int country = Service.Row("Country", new { Name = "Poland", ISO3166_1_alfa_2 = "PL" });
            // Country and Orders match ShippingAddress's navigation properties; City goes from
            // Warszawa to Krakow.
            Service.Crud("ShippingAddresses", new { Name = "Jan", Street = "Prosta 1", City = "Warszawa", PostCode = "00-001", CountryId = country }, new { City = "Krakow" },
                "Country", "Orders");
        }

        [Fact]
        public void ShopeeCategoryFields()
        {
            // ShopeeFieldId goes from 1 to 3.
            Service.Crud("ShopeeCategoryFields", new { ShopeeFieldId = 1, ShopeeCategoryId = 2, CategoryFieldId = 1 }, new { ShopeeFieldId = 3 }, "CategoryField");
        }

        [Fact]
        public void ShopeeCategoryMappings()
        {
            // ShopeeCategoryId goes from 2 to 3, while CategoryId stays 1.
            Service.Crud("ShopeeCategoryMappings", new { CategoryId = 1, ShopeeCategoryId = 2 }, new { ShopeeCategoryId = 3 }, "Category");
        }

        [Fact]
        public void ShopeeMappingValueSets()
        {
            // Built like the Allegro mapping value set fact, with ShopeeFieldId patched from 1 to
            // 4.
            Service.Crud("ShopeeMappingValueSets", new { ShopeeFieldId = 1, ShopeeCategoryId = 2, MappingValueSetId = Rows.MappingValueSet() }, new { ShopeeFieldId = 4 }, "MappingValueSet");
        }

        [Fact]
        public void SupplierManufacturerMappings()
        {
            // SupplierId comes from Rows.Supplier, ManufacturerId is a literal 1, and only
            // SupplierManufacturerName changes.
            Service.Crud("SupplierManufacturerMappings", new { SupplierId = Rows.Supplier(), ManufacturerId = 1, SupplierManufacturerName = "ACME" },
                new { SupplierManufacturerName = "ACME Ltd" }, "Supplier");
        }
    }
}
