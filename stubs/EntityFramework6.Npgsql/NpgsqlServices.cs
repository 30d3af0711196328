// Stand-in for NpgsqlServices of EntityFramework6.Npgsql: the EF6 DbProviderServices for PostgreSQL. Connections,
// commands and readers are Npgsql's own; this turns EF's command trees into PostgreSQL commands.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            bool closed = connection.State == System.Data.ConnectionState.Closed;
            if (closed) connection.Open();
            try
            {
                return connection.ServerVersion;
            }
            finally
            {
                if (closed) connection.Close();
            }
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            // The token is ignored here, unlike the real provider, which passes the server version
            // to its manifest.
            return new NpgsqlProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new NpgsqlCommand();
            var generator = new SqlGenerator(command);
            command.CommandText = generator.Generate(commandTree);
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new NpgsqlParameter(parameter.Key, SqlGenerator.DbTypeOf(parameter.Value)));
            }
            return CreateCommandDefinition(command);
        }

        protected override void SetDbParameterValue(DbParameter parameter, System.Data.Entity.Core.Metadata.Edm.TypeUsage parameterType, object value)
        {
            ((NpgsqlParameter)parameter).NpgsqlDbType = SqlGenerator.DbTypeOf(parameterType);
            parameter.Value = value;
        }
    }
}
