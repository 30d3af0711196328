/*
 * Carries an order line for transfer. It has OrderItem's scalar fields plus a Name and an ImageUrl
 * that OrderItem itself lacks, and it holds its collections as DTOs.
 */
using System.Collections.Generic;

namespace JallaZo.Models
{
    public class OrderItemDTO
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// Name and ImageUrl have no OrderItem property to copy from.
        /// </summary>
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int Qty { get; set; }
        public decimal Price { get; set; }
        public virtual ICollection<OrderItemMetadataIntDTO> OrderItemMetadataInts { get; set; }
        public virtual ICollection<OrderItemMetadataLongDTO> OrderItemMetadataLongs { get; set; }
        public virtual ICollection<OrderItemMetadataStringDTO> OrderItemMetadataStrings { get; set; }
        public virtual ICollection<OrderItemOrderDataDTO> OrderItemOrderDatas { get; set; }
    }
}
