// Stand-in for the SQL generation of EntityFramework6.Npgsql: writes PostgreSQL for EF6 command trees. Every
// relational node becomes a subquery whose columns are the leaf properties of its element type, so nested rows
// (joins, applies, projections with rows inside) are read by path from the subquery below.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Globalization;
using System.Linq;
using System.Text;
using NpgsqlTypes;

namespace Npgsql
{
    internal class SqlGenerator
    {
        /// <summary>A subquery or a table: its SQL and the column that holds each leaf path of its element.</summary>
        private class Relation
        {
            public string Sql;
            public bool IsTable;
            public readonly List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
        }

        /// <summary>A bound variable: the alias of its relation in the FROM clause (null for a DML target).</summary>
        private class Binding
        {
            public string Alias;
            public Relation Relation;
        }

        private readonly NpgsqlCommand command;
        private readonly Dictionary<string, Binding> variables = new Dictionary<string, Binding>();
        private int aliasCount;

        public SqlGenerator(NpgsqlCommand command)
        {
            this.command = command;
        }

        public string Generate(DbCommandTree tree)
        {
            var query = tree as DbQueryCommandTree;
            if (query != null)
            {
                var relation = Relational(query.Query);
                return relation.IsTable ? "SELECT * FROM " + relation.Sql : relation.Sql;
            }
            var insert = tree as DbInsertCommandTree;
            if (insert != null) return Insert(insert);
            var update = tree as DbUpdateCommandTree;
            if (update != null) return Update(update);
            var delete = tree as DbDeleteCommandTree;
            if (delete != null) return Delete(delete);
            throw new NotSupportedException("Command tree " + tree.GetType().Name + " is not supported.");
        }

        // ---------------------------------------------------------------- modifications

        private string Insert(DbInsertCommandTree tree)
        {
            var sql = new StringBuilder("INSERT INTO ").Append(Target(tree.Target));
            if (tree.SetClauses.Count == 0)
            {
                sql.Append(" DEFAULT VALUES");
            }
            else
            {
                var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
                sql.Append(" (").Append(string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name))));
                sql.Append(") VALUES (").Append(string.Join(", ", clauses.Select(c => Value(c.Value)))).Append(")");
            }
            return sql.Append(Returning(tree.Returning)).ToString();
        }

        private string Update(DbUpdateCommandTree tree)
        {
            var sql = new StringBuilder("UPDATE ").Append(Target(tree.Target)).Append(" SET ");
            var clauses = tree.SetClauses.Cast<DbSetClause>().ToList();
            if (clauses.Count == 0)
            {
                // nothing to write: a no-op set keeps the row count for EF's concurrency check
                var key = ((EntitySet)((DbScanExpression)tree.Target.Expression).Target).ElementType.KeyMembers[0].Name;
                sql.Append(Quote(key)).Append(" = ").Append(Quote(key));
            }
            else
            {
                sql.Append(string.Join(", ", clauses.Select(c => Quote(((DbPropertyExpression)c.Property).Property.Name) + " = " + Value(c.Value))));
            }
            sql.Append(" WHERE ").Append(Scalar(tree.Predicate));
            return sql.Append(Returning(tree.Returning)).ToString();
        }

        private string Delete(DbDeleteCommandTree tree)
        {
            return "DELETE FROM " + Target(tree.Target) + " WHERE " + Scalar(tree.Predicate);
        }

        private string Target(DbExpressionBinding target)
        {
            var table = Relational(target.Expression);
            variables[target.VariableName] = new Binding { Alias = null, Relation = table };
            return table.Sql;
        }

        private string Returning(DbExpression returning)
        {
            var row = returning as DbNewInstanceExpression;
            if (row == null) return "";
            var properties = ((RowType)row.ResultType.EdmType).Properties;
            return " RETURNING " + string.Join(", ", row.Arguments.Select((a, i) => Scalar(a) + " AS " + Quote(properties[i].Name)));
        }

        /// <summary>A value written by INSERT or UPDATE, sent as a typed parameter.</summary>
        private string Value(DbExpression value)
        {
            var constant = value as DbConstantExpression;
            if (constant == null) return Scalar(value);
            var name = "p" + command.Parameters.Count;
            command.Parameters.Add(new NpgsqlParameter(name, DbTypeOf(constant.ResultType)) { Value = constant.Value });
            return "@" + name;
        }

        // ---------------------------------------------------------------- relational nodes

        private Relation Relational(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                    return Scan((DbScanExpression)e);
                case DbExpressionKind.Filter:
                {
                    var filter = (DbFilterExpression)e;
                    var from = From(filter.Input);
                    return Same(from, "SELECT " + from.Alias + ".* FROM " + FromItem(from) + " WHERE " + Scalar(filter.Predicate));
                }
                case DbExpressionKind.Project:
                    return Project((DbProjectExpression)e);
                case DbExpressionKind.Sort:
                {
                    var sort = (DbSortExpression)e;
                    var from = From(sort.Input);
                    return Same(from, "SELECT " + from.Alias + ".* FROM " + FromItem(from) + OrderBy(sort.SortOrder));
                }
                case DbExpressionKind.Skip:
                {
                    var skip = (DbSkipExpression)e;
                    var from = From(skip.Input);
                    return Same(from, "SELECT " + from.Alias + ".* FROM " + FromItem(from) + OrderBy(skip.SortOrder) + " OFFSET " + Scalar(skip.Count));
                }
                case DbExpressionKind.Limit:
                    return Limit((DbLimitExpression)e);
                case DbExpressionKind.Distinct:
                {
                    var from = Bind(Relational(((DbDistinctExpression)e).Argument), null);
                    return Same(from, "SELECT DISTINCT " + from.Alias + ".* FROM " + FromItem(from));
                }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                {
                    var join = (DbJoinExpression)e;
                    var left = From(join.Left);
                    var right = From(join.Right);
                    string kind = e.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT OUTER JOIN ";
                    return Combine(e, new[] { join.Left.VariableName, join.Right.VariableName }, new[] { left, right },
                        FromItem(left) + kind + FromItem(right) + " ON " + Scalar(join.JoinCondition));
                }
                case DbExpressionKind.CrossJoin:
                {
                    var cross = (DbCrossJoinExpression)e;
                    var inputs = cross.Inputs.Select(From).ToList();
                    return Combine(e, cross.Inputs.Select(i => i.VariableName).ToArray(), inputs.ToArray(), string.Join(" CROSS JOIN ", inputs.Select(FromItem)));
                }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                {
                    var apply = (DbApplyExpression)e;
                    var input = From(apply.Input);
                    var applied = From(apply.Apply);
                    string from = FromItem(input) + (e.ExpressionKind == DbExpressionKind.CrossApply
                        ? " CROSS JOIN LATERAL " + FromItem(applied)
                        : " LEFT OUTER JOIN LATERAL " + FromItem(applied) + " ON TRUE");
                    return Combine(e, new[] { apply.Input.VariableName, apply.Apply.VariableName }, new[] { input, applied }, from);
                }
                case DbExpressionKind.UnionAll:
                {
                    var union = (DbUnionAllExpression)e;
                    var result = NewRelation(ElementType(e));
                    return WithSql(result, "(" + Aligned(union.Left, result) + ") UNION ALL (" + Aligned(union.Right, result) + ")");
                }
                case DbExpressionKind.GroupBy:
                    return GroupBy((DbGroupByExpression)e);
                case DbExpressionKind.NewInstance:
                {
                    // a collection written out element by element, such as EF's single-row table
                    var result = NewRelation(ElementType(e));
                    var rows = ((DbNewInstanceExpression)e).Arguments.Select(a => "SELECT " + SelectList(Expand(a), result)).ToList();
                    return WithSql(result, rows.Count == 0 ? "SELECT " + string.Join(", ", result.Columns.Select(c => "NULL AS " + Quote(c.Value))) + " WHERE FALSE" : string.Join(" UNION ALL ", rows));
                }
                default:
                    // Set operations other than UNION ALL, such as Except and Intersect, throw
                    // here, where the real generator writes them.
                    throw new NotSupportedException("Relational expression " + e.ExpressionKind + " is not supported.");
            }
        }

        private Relation Scan(DbScanExpression scan)
        {
            var set = (EntitySet)scan.Target;
            string table = set.Table ?? set.Name;
            var relation = new Relation
            {
                IsTable = true,
                Sql = (string.IsNullOrEmpty(set.Schema) ? "" : Quote(set.Schema) + ".") + Quote(table)
            };
            foreach (var property in set.ElementType.Properties)
                relation.Columns.Add(new KeyValuePair<string, string>(property.Name, property.Name));
            return relation;
        }

        private Relation Project(DbProjectExpression project)
        {
            // a projection over a sort keeps the sort in its own SELECT, so that the order reaches the result
            var sort = project.Input.Expression as DbSortExpression;
            Binding from;
            string orderBy = "";
            if (sort != null)
            {
                from = From(sort.Input);
                variables[project.Input.VariableName] = from;
                orderBy = OrderBy(sort.SortOrder);
            }
            else
            {
                from = From(project.Input);
            }
            var result = NewRelation(project.Projection.ResultType);
            return WithSql(result, "SELECT " + SelectList(Expand(project.Projection), result) + " FROM " + FromItem(from) + orderBy);
        }

        private Relation Limit(DbLimitExpression limit)
        {
            string orderBy = "", offset = "";
            Binding from;
            var sort = limit.Argument as DbSortExpression;
            var skip = limit.Argument as DbSkipExpression;
            if (sort != null)
            {
                from = From(sort.Input);
                orderBy = OrderBy(sort.SortOrder);
            }
            else if (skip != null)
            {
                from = From(skip.Input);
                orderBy = OrderBy(skip.SortOrder);
                offset = " OFFSET " + Scalar(skip.Count);
            }
            else
            {
                from = Bind(Relational(limit.Argument), null);
            }
            return Same(from, "SELECT " + from.Alias + ".* FROM " + FromItem(from) + orderBy + offset + " LIMIT " + Scalar(limit.Limit));
        }

        private Relation GroupBy(DbGroupByExpression group)
        {
            var from = From(group.Input.Expression, group.Input.VariableName);
            variables[group.Input.GroupVariableName] = from;
            var result = NewRelation(ElementType(group));
            var keys = group.Keys.Select(Scalar).ToList();
            var values = keys.Concat(group.Aggregates.Select(Aggregate)).ToList();
            var select = string.Join(", ", values.Select((v, i) => v + " AS " + Quote(result.Columns[i].Value)));
            return WithSql(result, "SELECT " + select + " FROM " + FromItem(from) + (keys.Count > 0 ? " GROUP BY " + string.Join(", ", keys) : ""));
        }

        private string Aggregate(DbAggregate aggregate)
        {
            var function = aggregate as DbFunctionAggregate;
            if (function == null) throw new NotSupportedException("Aggregate " + aggregate.GetType().Name + " is not supported.");
            string argument = (function.Distinct ? "DISTINCT " : "") + string.Join(", ", function.Arguments.Select(Scalar));
            string name = function.Function.Name == "BigCount" ? "count" : function.Function.Name.ToLowerInvariant();
            return "CAST(" + name + "(" + argument + ") AS " + StoreType(function.ResultType) + ")";
        }

        /// <summary>The rows of a join or apply: each input's columns under its variable's name.</summary>
        private Relation Combine(DbExpression e, string[] names, Binding[] inputs, string from)
        {
            var result = NewRelation(ElementType(e));
            var select = new List<string>();
            foreach (var column in result.Columns)
            {
                int dot = column.Key.IndexOf('.');
                string name = dot < 0 ? column.Key : column.Key.Substring(0, dot);
                string rest = dot < 0 ? "" : column.Key.Substring(dot + 1);
                var input = inputs[Array.IndexOf(names, name)];
                select.Add(ColumnOf(input, rest) + " AS " + Quote(column.Value));
            }
            return WithSql(result, "SELECT " + string.Join(", ", select) + " FROM " + from);
        }

        /// <summary>A side of a set operation, its columns by position under the result's names.</summary>
        private string Aligned(DbExpression side, Relation result)
        {
            var from = Bind(Relational(side), null);
            var columns = from.Relation.Columns.Select((c, i) => from.Alias + "." + Quote(c.Value) + " AS " + Quote(result.Columns[i].Value));
            return "SELECT " + string.Join(", ", columns) + " FROM " + FromItem(from);
        }

        private Binding From(DbExpressionBinding binding)
        {
            return From(binding.Expression, binding.VariableName);
        }

        private Binding From(DbExpression expression, string variable)
        {
            return Bind(Relational(expression), variable);
        }

        private Binding Bind(Relation relation, string variable)
        {
            var binding = new Binding { Alias = "t" + (++aliasCount), Relation = relation };
            if (variable != null) variables[variable] = binding;
            return binding;
        }

        private static string FromItem(Binding binding)
        {
            return (binding.Relation.IsTable ? binding.Relation.Sql : "(" + binding.Relation.Sql + ")") + " AS " + binding.Alias;
        }

        /// <summary>A relation whose element is the same as the one bound, written by another SELECT.</summary>
        private static Relation Same(Binding from, string sql)
        {
            var relation = new Relation { Sql = sql };
            relation.Columns.AddRange(from.Relation.Columns);
            return relation;
        }

        private static Relation WithSql(Relation relation, string sql)
        {
            relation.Sql = sql;
            return relation;
        }

        /// <summary>A relation with a new column name for each leaf of the element type.</summary>
        private Relation NewRelation(TypeUsage element)
        {
            var relation = new Relation();
            foreach (var leaf in Leaves(element, ""))
                relation.Columns.Add(new KeyValuePair<string, string>(leaf.Key, "c" + relation.Columns.Count));
            return relation;
        }

        private static string SelectList(List<KeyValuePair<string, string>> values, Relation result)
        {
            var byPath = values.ToDictionary(v => v.Key, v => v.Value);
            return string.Join(", ", result.Columns.Select(c => byPath[c.Key] + " AS " + Quote(c.Value)));
        }

        private string OrderBy(IList<DbSortClause> keys)
        {
            return " ORDER BY " + string.Join(", ", keys.Select(k => Scalar(k.Expression) + (k.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST")));
        }

        private static TypeUsage ElementType(DbExpression collection)
        {
            return ((CollectionType)collection.ResultType.EdmType).TypeUsage;
        }

        /// <summary>The primitive leaves of a type, by dotted path; a primitive type is its own leaf "".</summary>
        private static IEnumerable<KeyValuePair<string, TypeUsage>> Leaves(TypeUsage type, string prefix)
        {
            var structural = type.EdmType as StructuralType;
            if (structural == null)
            {
                yield return new KeyValuePair<string, TypeUsage>(prefix, type);
                yield break;
            }
            foreach (var member in structural.Members.OfType<EdmProperty>())
                foreach (var leaf in Leaves(member.TypeUsage, Join(prefix, member.Name)))
                    yield return leaf;
        }

        private static string Join(string prefix, string name)
        {
            return prefix.Length == 0 ? name : name.Length == 0 ? prefix : prefix + "." + name;
        }

        private static string ColumnOf(Binding binding, string path)
        {
            foreach (var column in binding.Relation.Columns)
                if (column.Key == path)
                    return (binding.Alias == null ? "" : binding.Alias + ".") + Quote(column.Value);
            throw new InvalidOperationException("No column for '" + path + "'.");
        }

        // ---------------------------------------------------------------- values

        /// <summary>The leaf values of an expression by path, for a row or entity as for a single value.</summary>
        private List<KeyValuePair<string, string>> Expand(DbExpression e)
        {
            if (!(e.ResultType.EdmType is StructuralType))
                return new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("", Scalar(e)) };
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.NewInstance:
                {
                    var result = new List<KeyValuePair<string, string>>();
                    var members = ((StructuralType)e.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                    var arguments = ((DbNewInstanceExpression)e).Arguments;
                    for (int i = 0; i < arguments.Count; i++)
                        result.AddRange(Expand(arguments[i]).Select(v => new KeyValuePair<string, string>(Join(members[i].Name, v.Key), v.Value)));
                    return result;
                }
                case DbExpressionKind.Null:
                    return Leaves(e.ResultType, "").Select(l => new KeyValuePair<string, string>(l.Key, "CAST(NULL AS " + StoreType(l.Value) + ")")).ToList();
                case DbExpressionKind.VariableReference:
                case DbExpressionKind.Property:
                {
                    string path;
                    var binding = Resolve(e, out path);
                    string prefix = path.Length == 0 ? "" : path + ".";
                    return binding.Relation.Columns.Where(c => path.Length == 0 || c.Key.StartsWith(prefix))
                        .Select(c => new KeyValuePair<string, string>(c.Key.Substring(prefix.Length), (binding.Alias == null ? "" : binding.Alias + ".") + Quote(c.Value))).ToList();
                }
                case DbExpressionKind.Case:
                {
                    var @case = (DbCaseExpression)e;
                    var branches = @case.Then.Select(Expand).ToList();
                    var otherwise = Expand(@case.Else).ToDictionary(v => v.Key, v => v.Value);
                    var whens = @case.When.Select(Scalar).ToList();
                    return branches[0].Select(leaf => new KeyValuePair<string, string>(leaf.Key,
                        "CASE" + string.Concat(whens.Select((w, i) => " WHEN " + w + " THEN " + branches[i].First(b => b.Key == leaf.Key).Value))
                        + " ELSE " + otherwise[leaf.Key] + " END")).ToList();
                }
                default:
                    throw new NotSupportedException("Structured expression " + e.ExpressionKind + " is not supported.");
            }
        }

        /// <summary>The binding and leaf path that a chain of property reads on a variable stands for.</summary>
        private Binding Resolve(DbExpression e, out string path)
        {
            var names = new List<string>();
            while (e.ExpressionKind == DbExpressionKind.Property)
            {
                var property = (DbPropertyExpression)e;
                names.Insert(0, property.Property.Name);
                e = property.Instance;
            }
            var variable = e as DbVariableReferenceExpression;
            if (variable == null) throw new NotSupportedException("Property read on " + e.ExpressionKind + " is not supported.");
            path = string.Join(".", names);
            return variables[variable.VariableName];
        }

        private string Scalar(DbExpression e)
        {
            switch (e.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                    return Literal(((DbConstantExpression)e).Value, e.ResultType);
                case DbExpressionKind.Null:
                    return "CAST(NULL AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)e).ParameterName;
                case DbExpressionKind.Property:
                case DbExpressionKind.VariableReference:
                {
                    var property = e as DbPropertyExpression;
                    if (property != null && property.Instance.ExpressionKind == DbExpressionKind.NewInstance)
                    {
                        var row = (DbNewInstanceExpression)property.Instance;
                        var members = ((StructuralType)row.ResultType.EdmType).Members.OfType<EdmProperty>().ToList();
                        return Scalar(row.Arguments[members.FindIndex(m => m.Name == property.Property.Name)]);
                    }
                    string path;
                    var binding = Resolve(e, out path);
                    return ColumnOf(binding, path);
                }
                case DbExpressionKind.Equals: return Binary(e, "=");
                case DbExpressionKind.NotEquals: return Binary(e, "<>");
                case DbExpressionKind.GreaterThan: return Binary(e, ">");
                case DbExpressionKind.GreaterThanOrEquals: return Binary(e, ">=");
                case DbExpressionKind.LessThan: return Binary(e, "<");
                case DbExpressionKind.LessThanOrEquals: return Binary(e, "<=");
                case DbExpressionKind.And: return Binary(e, "AND");
                case DbExpressionKind.Or: return Binary(e, "OR");
                case DbExpressionKind.Plus: return Binary(e, "+");
                case DbExpressionKind.Minus: return Binary(e, "-");
                case DbExpressionKind.Multiply: return Binary(e, "*");
                case DbExpressionKind.Divide: return Binary(e, "/");
                case DbExpressionKind.Modulo: return Binary(e, "%");
                case DbExpressionKind.UnaryMinus:
                    return "(-" + Scalar(((DbArithmeticExpression)e).Arguments[0]) + ")";
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbNotExpression)e).Argument) + ")";
                case DbExpressionKind.IsNull:
                {
                    var argument = ((DbIsNullExpression)e).Argument;
                    return "(" + string.Join(" AND ", Expand(argument).Select(v => v.Value + " IS NULL")) + ")";
                }
                case DbExpressionKind.Case:
                {
                    var @case = (DbCaseExpression)e;
                    var sql = new StringBuilder("CASE");
                    for (int i = 0; i < @case.When.Count; i++)
                        sql.Append(" WHEN ").Append(Scalar(@case.When[i])).Append(" THEN ").Append(Scalar(@case.Then[i]));
                    return sql.Append(" ELSE ").Append(Scalar(@case.Else)).Append(" END").ToString();
                }
                case DbExpressionKind.Cast:
                    return "CAST(" + Scalar(((DbCastExpression)e).Argument) + " AS " + StoreType(e.ResultType) + ")";
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (" + Subquery(((DbIsEmptyExpression)e).Argument) + "))";
                case DbExpressionKind.Element:
                {
                    var from = Bind(Relational(((DbElementExpression)e).Argument), null);
                    return "(SELECT " + from.Alias + "." + Quote(from.Relation.Columns.Single().Value) + " FROM " + FromItem(from) + ")";
                }
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)e);
                default:
                    throw new NotSupportedException("Expression " + e.ExpressionKind + " is not supported.");
            }
        }

        private string Subquery(DbExpression e)
        {
            var relation = Relational(e);
            return relation.IsTable ? "SELECT 1 FROM " + relation.Sql : relation.Sql;
        }

        private string Binary(DbExpression e, string op)
        {
            var binary = e as DbBinaryExpression;
            DbExpression left, right;
            if (binary != null)
            {
                left = binary.Left;
                right = binary.Right;
            }
            else
            {
                left = ((DbArithmeticExpression)e).Arguments[0];
                right = ((DbArithmeticExpression)e).Arguments[1];
            }
            return "(" + Scalar(left) + " " + op + " " + Scalar(right) + ")";
        }

        private string Function(DbFunctionExpression e)
        {
            var args = e.Arguments.Select(Scalar).ToList();
            if (e.Function.NamespaceName != "Edm")
                return e.Function.Name + "(" + string.Join(", ", args) + ")";
            switch (e.Function.Name)
            {
                case "ToLower": return "lower(" + args[0] + ")";
                case "ToUpper": return "upper(" + args[0] + ")";
                case "Trim": return "btrim(" + args[0] + ")";
                case "Length": return "char_length(" + args[0] + ")";
                case "IndexOf": return "strpos(" + args[1] + ", " + args[0] + ")";
                case "Reverse": return "reverse(" + args[0] + ")";
                default:
                    // Only these six canonical functions are written here and any other throws,
                    // while the real generator maps many more, such as Substring and Concat.
                    throw new NotSupportedException("Canonical function " + e.Function.Name + " is not supported.");
            }
        }

        // ---------------------------------------------------------------- types and literals

        private static string Literal(object value, TypeUsage type)
        {
            var kind = ((PrimitiveType)type.EdmType).PrimitiveTypeKind;
            var culture = CultureInfo.InvariantCulture;
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean:
                    return (bool)value ? "TRUE" : "FALSE";
                case PrimitiveTypeKind.Int32:
                    return ((int)value).ToString(culture);
                case PrimitiveTypeKind.String:
                    return "CAST('" + ((string)value).Replace("'", "''") + "' AS text)";
                case PrimitiveTypeKind.DateTime:
                    return "CAST('" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.ffffff", culture) + "' AS timestamp)";
                case PrimitiveTypeKind.Double:
                    return "CAST('" + ((double)value).ToString("R", culture) + "' AS float8)";
                default:
                    return "CAST(" + Convert.ToString(value, culture) + " AS " + StoreType(type) + ")";
            }
        }

        private static string StoreType(TypeUsage type)
        {
            return NpgsqlProviderManifest.StoreTypeName(((PrimitiveType)type.EdmType).PrimitiveTypeKind);
        }

        public static NpgsqlDbType DbTypeOf(TypeUsage type)
        {
            switch (((PrimitiveType)type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: return NpgsqlDbType.Integer;
                case PrimitiveTypeKind.Int64: return NpgsqlDbType.Bigint;
                case PrimitiveTypeKind.Boolean: return NpgsqlDbType.Boolean;
                case PrimitiveTypeKind.Double: return NpgsqlDbType.Double;
                case PrimitiveTypeKind.Decimal: return NpgsqlDbType.Numeric;
                case PrimitiveTypeKind.DateTime: return NpgsqlDbType.Timestamp;
                // Every other kind, Guid and Binary included, is sent as text here, whereas the
                // real provider uses Uuid and Bytea.
                default: return NpgsqlDbType.Text;
            }
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
