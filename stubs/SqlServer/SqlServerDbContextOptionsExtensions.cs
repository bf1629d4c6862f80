// Stand-in for Microsoft.EntityFrameworkCore.SqlServer: production runs SQL Server, which these
// machines lack. The one member the code calls, UseSqlServer(connectionString), hands the
// connection string to MariaDB through Pomelo.EntityFrameworkCore.MySql.
using System.Collections.Concurrent;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        // The server version is asked once per connection string, not on every context.
        private static readonly ConcurrentDictionary<string, ServerVersion> Versions = new();

        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            ServerVersion version = Versions.GetOrAdd(connectionString, ServerVersion.AutoDetect);
            return optionsBuilder.UseMySql(connectionString, version);
        }
    }
}
