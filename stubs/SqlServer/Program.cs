// Stand-in for SQL Server, which cannot be had on these machines: a TDS 7.4 endpoint (written from
// the TDS specification) that logs a client in without encryption and hands each SQL batch and each
// sp_executesql call to a local MariaDB in sql_mode MSSQL, after translating the few T-SQL forms
// that VelvoRo, SqlClient and Entity Framework send. Results go back as int, float, datetime and
// nvarchar columns.
//
// Start: dotnet SqlServerStandIn.dll [port] [MariaDB connection string without database]
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            var mariaDb = args.Length > 1 ? args[1] : "Server=127.0.0.1;Port=3306;User ID=velvoro;Password=velvoro";
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"TDS stand-in listening on 127.0.0.1:{port}");
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => new TdsSession(client, mariaDb).Run());
            }
        }
    }
}
