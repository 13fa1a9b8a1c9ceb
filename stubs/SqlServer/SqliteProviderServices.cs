// Stand-in for SQL Server: EF's SQL Server provider writes the SQL, run on SQLite
// through Mono.Data.Sqlite with only the T-SQL forms SQLite lacks rewritten.
namespace SqlServer
{
    using System.Data.Common;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Common.CommandTrees;
    using System.Data.Entity.SqlServer;
    using System.Text.RegularExpressions;

    public class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The manifest token is always 2008, whatever the connection, unlike EF's SQL Server
            // provider, which reads the server version from the connection.
            return "2008";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SqlProviderServices.Instance.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var sqlCommand = SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
            var command = DbProviderFactories.GetFactory("Mono.Data.Sqlite").CreateCommand();
            var text = sqlCommand.CommandText.Replace("[dbo].", "");
            text = Regex.Replace(text, "^INSERT ", "INSERT INTO ");
            text = Regex.Replace(text, "^DELETE ", "DELETE FROM ");
            text = Regex.Replace(text, @"^SELECT TOP \((\d+)\)(.*)$", "SELECT$2 LIMIT $1", RegexOptions.Singleline);
            text = Regex.Replace(text, @"\s+(SELECT .*)@@ROWCOUNT(.*)scope_identity\(\)", ";$1changes()$2last_insert_rowid()", RegexOptions.Singleline);
            command.CommandText = text;
            // Only each parameter's name and value are copied; their types, sizes and directions
            // are dropped.
            foreach (DbParameter sqlParameter in sqlCommand.Parameters)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = sqlParameter.ParameterName;
                parameter.Value = sqlParameter.Value;
                command.Parameters.Add(parameter);
            }

            return CreateCommandDefinition(command);
        }
    }
}
