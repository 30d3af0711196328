// Stand-in for the $filter syntax tree of Microsoft.Data.OData v3 (Microsoft.Data.OData.Query and
// Microsoft.Data.OData.Query.SemanticAst): the node types, operator kinds and visitor that the program reads.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Data.OData.Query.SemanticAst;

namespace Microsoft.Data.OData.Query
{
    public enum BinaryOperatorKind
    {
        Or, And, Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual,
        Add, Subtract, Multiply, Divide, Modulo
    }

    public enum UnaryOperatorKind
    {
        Negate, Not
    }
}

namespace Microsoft.Data.OData.Query.SemanticAst
{
    public abstract class QueryNode
    {
        public abstract T Accept<T>(QueryNodeVisitor<T> visitor);
    }

    /// <summary>
    /// Reports a CLR Type, where the library's nodes carry an IEdmTypeReference.
    /// </summary>
    public abstract class SingleValueNode : QueryNode
    {
        /// <summary>The CLR type of the value.</summary>
        public abstract Type Type { get; }
    }

    public class BinaryOperatorNode : SingleValueNode
    {
        public BinaryOperatorNode(BinaryOperatorKind operatorKind, SingleValueNode left, SingleValueNode right)
        {
            OperatorKind = operatorKind;
            Left = left;
            Right = right;
        }

        public BinaryOperatorKind OperatorKind { get; private set; }
        public SingleValueNode Left { get; private set; }
        public SingleValueNode Right { get; private set; }

        public override Type Type
        {
            get { return OperatorKind <= BinaryOperatorKind.LessThanOrEqual ? typeof(bool) : Left.Type; }
        }

        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public class UnaryOperatorNode : SingleValueNode
    {
        public UnaryOperatorNode(UnaryOperatorKind operatorKind, SingleValueNode operand)
        {
            OperatorKind = operatorKind;
            Operand = operand;
        }

        public UnaryOperatorKind OperatorKind { get; private set; }
        public SingleValueNode Operand { get; private set; }
        public override Type Type { get { return Operand.Type; } }
        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public class SingleValuePropertyAccessNode : SingleValueNode
    {
        /// <summary>
        /// Takes a PropertyInfo and allows a null source for the element itself, where the library
        /// takes an IEdmProperty and uses a range variable reference node as the source.
        /// </summary>
        public SingleValuePropertyAccessNode(SingleValueNode source, PropertyInfo property)
        {
            Source = source;
            Property = property;
        }

        /// <summary>The node the property is read from; null for the element itself.</summary>
        public SingleValueNode Source { get; private set; }
        public PropertyInfo Property { get; private set; }
        public override Type Type { get { return Property.PropertyType; } }
        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public class ConstantNode : SingleValueNode
    {
        public ConstantNode(object value, string literalText, Type type)
        {
            Value = value;
            LiteralText = literalText;
            this.type = type;
        }

        private readonly Type type;
        public object Value { get; private set; }
        public string LiteralText { get; private set; }
        public override Type Type { get { return type; } }
        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public class ConvertNode : SingleValueNode
    {
        public ConvertNode(SingleValueNode source, Type type)
        {
            Source = source;
            this.type = type;
        }

        private readonly Type type;
        public SingleValueNode Source { get; private set; }
        public override Type Type { get { return type; } }
        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public class SingleValueFunctionCallNode : SingleValueNode
    {
        public SingleValueFunctionCallNode(string name, IList<SingleValueNode> arguments, Type type)
        {
            Name = name;
            Arguments = arguments;
            this.type = type;
        }

        private readonly Type type;
        public string Name { get; private set; }
        public IList<SingleValueNode> Arguments { get; private set; }
        public override Type Type { get { return type; } }
        public override T Accept<T>(QueryNodeVisitor<T> visitor) { return visitor.Visit(this); }
    }

    public abstract class QueryNodeVisitor<T>
    {
        public virtual T Visit(BinaryOperatorNode nodeIn) { throw new NotImplementedException(); }
        public virtual T Visit(UnaryOperatorNode nodeIn) { throw new NotImplementedException(); }
        public virtual T Visit(SingleValuePropertyAccessNode nodeIn) { throw new NotImplementedException(); }
        public virtual T Visit(ConstantNode nodeIn) { throw new NotImplementedException(); }
        public virtual T Visit(ConvertNode nodeIn) { throw new NotImplementedException(); }
        public virtual T Visit(SingleValueFunctionCallNode nodeIn) { throw new NotImplementedException(); }
    }
}
