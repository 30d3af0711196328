/*
 * Walks an OData $filter tree and records each comparison as a FilterValue. A single mutable
 * current record is shared across visits: operator and constant nodes fill it, and a property node
 * completes it, adds it to the list and starts a new one.
 */
using JallaZo.Models;
using Microsoft.Data.OData.Query;
using Microsoft.Data.OData.Query.SemanticAst;
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Helpers
{
    public class FilterValueVisitor<TSource> : QueryNodeVisitor<TSource> where TSource : class
    {
        public List<FilterValue> FilterValueList = new List<FilterValue>();
        FilterValue current = new FilterValue();
        public override TSource Visit(BinaryOperatorNode nodeIn)
        {
            // visit the operator.
            if (nodeIn.OperatorKind == BinaryOperatorKind.And || nodeIn.OperatorKind == BinaryOperatorKind.Or)
            {
                // The logical operator is stored on the record still being built. For A eq 1 and B
                // eq 2, it therefore lands on the B record, which is also added to the list before
                // A.
                current.LogicalOperator = nodeIn.OperatorKind.ToString();
            }
            else
            {
                current.ComparisonOperator = nodeIn.OperatorKind.ToString();
            }

            // And then do the two operands.  Note that the order of the calls matters.
            nodeIn.Right.Accept(this);

            // Left is visited after Right, so the constant's Value is already set when the
            // property node adds the record. Name eq 'x' therefore yields one record holding the
            // field name, Equal and the literal.
            nodeIn.Left.Accept(this);
            return current as TSource;
        }
        public override TSource Visit(SingleValuePropertyAccessNode nodeIn)
        {
            current.FieldName = nodeIn.Property.Name;
           
            FilterValueList.Add(current);
            current = new FilterValue();

            return current as TSource;
        }
        public override TSource Visit(ConstantNode nodeIn)
        {
            current.Value = nodeIn.LiteralText;
            return current as TSource;
        }
        public override TSource Visit(ConvertNode nodeIn)
        {
            nodeIn.Source.Accept(this);
            return current as TSource;
        }
    }
}
