// Stand-in for the FilterBinder of ASP.NET Web API OData v3: turns the $filter tree into a LINQ predicate,
// so that an IQueryable from Entity Framework runs it in SQL.
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Data.OData.Query;
using Microsoft.Data.OData.Query.SemanticAst;

namespace System.Web.Http.OData.Query
{
    internal class FilterBinder : QueryNodeVisitor<Expression>
    {
        private readonly ParameterExpression element;

        private FilterBinder(ParameterExpression element)
        {
            this.element = element;
        }

        public static LambdaExpression Bind(SingleValueNode node, Type elementType)
        {
            var element = Expression.Parameter(elementType, "$it");
            var body = node.Accept(new FilterBinder(element));
            if (body.Type != typeof(bool)) body = Expression.Equal(body, Expression.Constant(true, typeof(bool?)));
            return Expression.Lambda(body, element);
        }

        public override Expression Visit(BinaryOperatorNode nodeIn)
        {
            var left = nodeIn.Left.Accept(this);
            var right = nodeIn.Right.Accept(this);
            if (left.Type != right.Type)
            {
                // a nullable side lifts the other one
                if (Nullable.GetUnderlyingType(left.Type) == right.Type) right = Expression.Convert(right, left.Type);
                else if (Nullable.GetUnderlyingType(right.Type) == left.Type) left = Expression.Convert(left, right.Type);
            }
            if (left.Type == typeof(string) && nodeIn.OperatorKind >= BinaryOperatorKind.GreaterThan && nodeIn.OperatorKind <= BinaryOperatorKind.LessThanOrEqual)
            {
                left = Expression.Call(typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) }), left, right);
                right = Expression.Constant(0);
            }
            switch (nodeIn.OperatorKind)
            {
                case BinaryOperatorKind.Or: return Expression.OrElse(left, right);
                case BinaryOperatorKind.And: return Expression.AndAlso(left, right);
                case BinaryOperatorKind.Equal: return Expression.Equal(left, right);
                case BinaryOperatorKind.NotEqual: return Expression.NotEqual(left, right);
                case BinaryOperatorKind.GreaterThan: return Expression.GreaterThan(left, right);
                case BinaryOperatorKind.GreaterThanOrEqual: return Expression.GreaterThanOrEqual(left, right);
                case BinaryOperatorKind.LessThan: return Expression.LessThan(left, right);
                case BinaryOperatorKind.LessThanOrEqual: return Expression.LessThanOrEqual(left, right);
                case BinaryOperatorKind.Add: return Expression.Add(left, right);
                case BinaryOperatorKind.Subtract: return Expression.Subtract(left, right);
                case BinaryOperatorKind.Multiply: return Expression.Multiply(left, right);
                case BinaryOperatorKind.Divide: return Expression.Divide(left, right);
                default: return Expression.Modulo(left, right);
            }
        }

        public override Expression Visit(UnaryOperatorNode nodeIn)
        {
            var operand = nodeIn.Operand.Accept(this);
            return nodeIn.OperatorKind == UnaryOperatorKind.Not ? Expression.Not(operand) : Expression.Negate(operand);
        }

        public override Expression Visit(SingleValuePropertyAccessNode nodeIn)
        {
            // Member access is built with no null check, so a null source throws when the query
            // runs in LINQ to Objects; the library's binder adds null checks (null propagation)
            // when the query is not run by Entity Framework.
            var source = nodeIn.Source == null ? element : nodeIn.Source.Accept(this);
            return Expression.Property(source, nodeIn.Property);
        }

        public override Expression Visit(ConstantNode nodeIn)
        {
            // The value is inlined as a constant, whereas the library by default wraps constants
            // so that Entity Framework sends them as SQL parameters.
            return Expression.Constant(nodeIn.Value, nodeIn.Type);
        }

        public override Expression Visit(ConvertNode nodeIn)
        {
            var constant = nodeIn.Source as ConstantNode;
            if (constant != null && constant.Value == null) return Expression.Constant(null, nodeIn.Type);
            return Expression.Convert(nodeIn.Source.Accept(this), nodeIn.Type);
        }

        public override Expression Visit(SingleValueFunctionCallNode nodeIn)
        {
            var arguments = nodeIn.Arguments.Select(a => a.Accept(this)).ToArray();
            // Only these string functions are bound; the library also binds the date parts, round,
            // floor, ceiling, substring, concat and replace.
            switch (nodeIn.Name)
            {
                case "substringof": return Call(arguments[1], "Contains", arguments[0]);
                case "startswith": return Call(arguments[0], "StartsWith", arguments[1]);
                case "endswith": return Call(arguments[0], "EndsWith", arguments[1]);
                case "indexof": return Call(arguments[0], "IndexOf", arguments[1]);
                case "tolower": return Call(arguments[0], "ToLower");
                case "toupper": return Call(arguments[0], "ToUpper");
                case "trim": return Call(arguments[0], "Trim");
                default: return Expression.Property(arguments[0], "Length");
            }
        }

        private static Expression Call(Expression target, string method, params Expression[] arguments)
        {
            if (target.Type != typeof(string) || arguments.Any(a => a.Type != typeof(string)))
                throw new FormatException("The function on " + target.Type.Name + " takes string arguments.");
            return Expression.Call(target, typeof(string).GetMethod(method, arguments.Select(a => a.Type).ToArray()), arguments);
        }
    }
}
