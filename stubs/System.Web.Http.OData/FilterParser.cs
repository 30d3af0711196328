// Stand-in for the $filter parser of Microsoft.Data.OData v3: reads OData v3 $filter text into the
// Microsoft.Data.OData.Query.SemanticAst tree (operators, property paths, literals and the string functions).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.OData.Query;
using Microsoft.Data.OData.Query.SemanticAst;

namespace System.Web.Http.OData.Query
{
    internal class FilterParser
    {
        private static readonly Dictionary<string, BinaryOperatorKind> Comparisons = new Dictionary<string, BinaryOperatorKind>
        {
            { "eq", BinaryOperatorKind.Equal }, { "ne", BinaryOperatorKind.NotEqual },
            { "gt", BinaryOperatorKind.GreaterThan }, { "ge", BinaryOperatorKind.GreaterThanOrEqual },
            { "lt", BinaryOperatorKind.LessThan }, { "le", BinaryOperatorKind.LessThanOrEqual }
        };
        private static readonly Dictionary<string, BinaryOperatorKind> Additives = new Dictionary<string, BinaryOperatorKind>
        {
            { "add", BinaryOperatorKind.Add }, { "sub", BinaryOperatorKind.Subtract }
        };
        private static readonly Dictionary<string, BinaryOperatorKind> Multiplicatives = new Dictionary<string, BinaryOperatorKind>
        {
            { "mul", BinaryOperatorKind.Multiply }, { "div", BinaryOperatorKind.Divide }, { "mod", BinaryOperatorKind.Modulo }
        };
        // name, argument count, result type (null: the first argument's type)
        private static readonly Dictionary<string, Tuple<int, Type>> Functions = new Dictionary<string, Tuple<int, Type>>
        {
            { "substringof", Tuple.Create(2, typeof(bool)) }, { "startswith", Tuple.Create(2, typeof(bool)) },
            { "endswith", Tuple.Create(2, typeof(bool)) }, { "tolower", Tuple.Create(1, typeof(string)) },
            { "toupper", Tuple.Create(1, typeof(string)) }, { "trim", Tuple.Create(1, typeof(string)) },
            { "length", Tuple.Create(1, typeof(int)) }, { "indexof", Tuple.Create(2, typeof(int)) }
        };

        private readonly List<string> tokens;
        private readonly Type elementType;
        private int position;

        private FilterParser(string text, Type elementType)
        {
            tokens = Tokenize(text);
            this.elementType = elementType;
        }

        /// <summary>
        /// Errors come out as FormatException, which EnableQueryAttribute turns into a 400; the
        /// library's parser throws ODataException instead.
        /// </summary>
        public static SingleValueNode Parse(string text, Type elementType)
        {
            var parser = new FilterParser(text, elementType);
            var node = parser.ParseBinary(0);
            if (parser.position < parser.tokens.Count)
                throw new FormatException("Syntax error at '" + parser.tokens[parser.position] + "' in $filter.");
            if (node.Type != typeof(bool))
                throw new FormatException("The $filter expression must evaluate to a boolean.");
            return node;
        }

        private static List<string> Tokenize(string text)
        {
            var result = new List<string>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                int start = i;
                if (c == '(' || c == ')' || c == ',' || c == '/')
                {
                    i++;
                }
                else if (c == '\'' || char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || "_-.+".IndexOf(text[i]) >= 0))
                        i++;
                    if (i < text.Length && text[i] == '\'')
                    {
                        // a string, or a typed literal such as datetime'...'; '' stands for one quote
                        i++;
                        while (true)
                        {
                            if (i >= text.Length) throw new FormatException("Unterminated string literal in $filter.");
                            if (text[i] == '\'' && (i + 1 >= text.Length || text[i + 1] != '\'')) { i++; break; }
                            i += text[i] == '\'' ? 2 : 1;
                        }
                    }
                }
                else
                {
                    throw new FormatException("Unexpected character '" + c + "' in $filter.");
                }
                result.Add(text.Substring(start, i - start));
            }
            return result;
        }

        private string Peek() { return position < tokens.Count ? tokens[position] : null; }

        private void Expect(string token)
        {
            if (Peek() != token) throw new FormatException("'" + token + "' expected in $filter.");
            position++;
        }

        // levels: 0 or, 1 and, 2 comparisons, 3 add/sub, 4 mul/div/mod
        private SingleValueNode ParseBinary(int level)
        {
            if (level > 4) return ParseUnary();
            var left = ParseBinary(level + 1);
            while (true)
            {
                BinaryOperatorKind kind;
                if (!TryOperator(level, Peek(), out kind)) return left;
                position++;
                var right = ParseBinary(level + 1);
                left = MakeBinary(kind, left, right);
                if (level == 2) return left;
            }
        }

        private static bool TryOperator(int level, string token, out BinaryOperatorKind kind)
        {
            kind = default(BinaryOperatorKind);
            if (token == null) return false;
            switch (level)
            {
                case 0: kind = BinaryOperatorKind.Or; return token == "or";
                case 1: kind = BinaryOperatorKind.And; return token == "and";
                case 2: return Comparisons.TryGetValue(token, out kind);
                case 3: return Additives.TryGetValue(token, out kind);
                default: return Multiplicatives.TryGetValue(token, out kind);
            }
        }

        private static SingleValueNode MakeBinary(BinaryOperatorKind kind, SingleValueNode left, SingleValueNode right)
        {
            if (kind == BinaryOperatorKind.And || kind == BinaryOperatorKind.Or)
            {
                if (Underlying(left.Type) != typeof(bool) || Underlying(right.Type) != typeof(bool))
                    throw new FormatException("'" + kind + "' needs boolean operands.");
                return new BinaryOperatorNode(kind, left, right);
            }
            // A literal takes the other side's type, where OData promotes both sides to the wider
            // type: IntProp eq 2.5 converts 2.5 to int 2 through Convert.ChangeType and so matches
            // 2, which the library would not. Two non-literal sides of different types get the
            // right side cast to the left side's type, such as double to int.
            if (left.Type != right.Type)
            {
                if (left is ConstantNode) left = ConvertTo((ConstantNode)left, right.Type);
                else if (right is ConstantNode) right = ConvertTo((ConstantNode)right, left.Type);
                else if (Underlying(left.Type) == Underlying(right.Type) && Nullable.GetUnderlyingType(right.Type) != null)
                    left = new ConvertNode(left, right.Type);
                else
                    right = new ConvertNode(right, left.Type);
            }
            return new BinaryOperatorNode(kind, left, right);
        }

        private static SingleValueNode ConvertTo(ConstantNode constant, Type type)
        {
            if (constant.Value == null)
            {
                if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) type = typeof(Nullable<>).MakeGenericType(type);
                return new ConvertNode(constant, type);
            }
            object value;
            try
            {
                var target = Underlying(type);
                value = target.IsEnum ? Enum.Parse(target, constant.Value.ToString()) : Convert.ChangeType(constant.Value, target, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new FormatException("The literal " + constant.LiteralText + " does not fit type " + type.Name + ".", e);
            }
            return new ConvertNode(new ConstantNode(value, constant.LiteralText, value.GetType()), type);
        }

        private static Type Underlying(Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        private SingleValueNode ParseUnary()
        {
            if (Peek() == "not")
            {
                position++;
                var operand = ParseUnary();
                if (Underlying(operand.Type) != typeof(bool)) throw new FormatException("'not' needs a boolean operand.");
                return new UnaryOperatorNode(UnaryOperatorKind.Not, operand);
            }
            if (Peek() == "-")
            {
                position++;
                return new UnaryOperatorNode(UnaryOperatorKind.Negate, ParseUnary());
            }
            return ParsePrimary();
        }

        private SingleValueNode ParsePrimary()
        {
            string token = Peek();
            if (token == null) throw new FormatException("Unexpected end of $filter.");
            position++;
            if (token == "(")
            {
                var inner = ParseBinary(0);
                Expect(")");
                return inner;
            }
            if (token == "null") return new ConstantNode(null, token, typeof(object));
            if (token == "true" || token == "false") return new ConstantNode(token == "true", token, typeof(bool));
            if (token.EndsWith("'")) return ParseQuoted(token);
            if (char.IsDigit(token[0]) || token[0] == '-' || token[0] == '.') return ParseNumber(token);
            if (Peek() == "(") return ParseFunction(token);
            return ParsePath(token);
        }

        private static SingleValueNode ParseQuoted(string token)
        {
            int quote = token.IndexOf('\'');
            string prefix = token.Substring(0, quote);
            string text = token.Substring(quote + 1, token.Length - quote - 2).Replace("''", "'");
            // Only plain strings and datetime'...' are read; the guid, datetimeoffset, time and
            // binary literals of OData v3 give "Unknown literal" here.
            switch (prefix)
            {
                case "":
                    return new ConstantNode(text, token, typeof(string));
                case "datetime":
                    DateTime date;
                    if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
                        throw new FormatException("Invalid datetime literal " + token + ".");
                    return new ConstantNode(date, token, typeof(DateTime));
                default:
                    throw new FormatException("Unknown literal " + token + ".");
            }
        }

        private static SingleValueNode ParseNumber(string token)
        {
            var culture = CultureInfo.InvariantCulture;
            char suffix = char.ToLowerInvariant(token[token.Length - 1]);
            string digits = char.IsLetter(suffix) ? token.Substring(0, token.Length - 1) : token;
            try
            {
                switch (suffix)
                {
                    case 'm': return new ConstantNode(decimal.Parse(digits, NumberStyles.Float, culture), token, typeof(decimal));
                    case 'd': return new ConstantNode(double.Parse(digits, NumberStyles.Float, culture), token, typeof(double));
                    case 'f': return new ConstantNode(float.Parse(digits, NumberStyles.Float, culture), token, typeof(float));
                    case 'l': return new ConstantNode(long.Parse(digits, culture), token, typeof(long));
                }
                if (digits.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0)
                    return new ConstantNode(double.Parse(digits, NumberStyles.Float, culture), token, typeof(double));
                int small;
                if (int.TryParse(digits, NumberStyles.Integer, culture, out small))
                    return new ConstantNode(small, token, typeof(int));
                return new ConstantNode(long.Parse(digits, culture), token, typeof(long));
            }
            catch (OverflowException)
            {
                throw new FormatException("The number " + token + " is out of range.");
            }
            catch (FormatException)
            {
                throw new FormatException("Invalid number " + token + " in $filter.");
            }
        }

        private SingleValueNode ParseFunction(string name)
        {
            Tuple<int, Type> signature;
            // Only the eight names in Functions are known here; OData v3 also has substring,
            // concat, replace, the date parts, round, floor, ceiling, isof and cast, which this
            // parser rejects.
            if (!Functions.TryGetValue(name, out signature)) throw new FormatException("Unknown function '" + name + "'.");
            Expect("(");
            var arguments = new List<SingleValueNode>();
            while (Peek() != ")")
            {
                if (arguments.Count > 0) Expect(",");
                arguments.Add(ParseBinary(0));
            }
            Expect(")");
            if (arguments.Count != signature.Item1) throw new FormatException("'" + name + "' takes " + signature.Item1 + " arguments.");
            return new SingleValueFunctionCallNode(name, arguments, signature.Item2);
        }

        private SingleValueNode ParsePath(string name)
        {
            SingleValueNode node = null;
            Type type = elementType;
            while (true)
            {
                // Names are looked up on the CLR type by reflection, so a property that the model
                // ignores can still be filtered on, whereas the library resolves names against the
                // EDM model and rejects such a property.
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null) throw new FormatException("Type '" + type.Name + "' has no property '" + name + "'.");
                node = new SingleValuePropertyAccessNode(node, property);
                type = property.PropertyType;
                if (Peek() != "/") return node;
                position++;
                name = Peek();
                if (name == null) throw new FormatException("Property name expected after '/'.");
                position++;
            }
        }
    }
}
