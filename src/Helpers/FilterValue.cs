namespace JallaZo.Helpers
{
    /// <summary>
    /// One comparison read from an OData $filter by FilterValueVisitor
    /// </summary>
    public class FilterValue
    {
        public string FieldName { get; set; }
        /// <summary>
        /// Name of the BinaryOperatorKind value, for example Equal or GreaterThan.
        /// </summary>
        public string ComparisonOperator { get; set; }
        /// <summary>
        /// And or Or from an enclosing node. It is null for a lone comparison.
        /// </summary>
        public string LogicalOperator { get; set; }
        public string Value { get; set; }
    }
}
