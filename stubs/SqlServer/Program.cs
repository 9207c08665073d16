/*
 * Stand-in for SQL Server: listens on 127.0.0.1 (--port), keeps each database in SQLite
 * (--data folder, <database>.sqlite) and creates a new database from the module's T-SQL schema
 * (--schema file). It runs the T-SQL the module sends, translating only what SQLite lacks, and
 * answers each column with the type of its declaration.
 *   dotnet SqlServerStandIn.dll --port 14330 --data run/sqlserver --schema src/LansaTra.WW.BusinessRepository/Database/ApprovalDatabase.sql
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        private static string _dataFolder, _schemaFile;
        private static readonly object CreateLock = new object();

        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2) options[args[i].TrimStart('-')] = args[i + 1];
            int port = int.Parse(options.TryGetValue("port", out var p) ? p : "14330", CultureInfo.InvariantCulture);
            _dataFolder = Path.GetFullPath(options.TryGetValue("data", out var d) ? d : "sqlserver-data");
            _schemaFile = options.TryGetValue("schema", out var s) ? s : null;
            Directory.CreateDirectory(_dataFolder);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, data in {_dataFolder}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        /// <summary>Opens (creating it from the schema the first time) the SQLite file of a database.</summary>
        public static SqliteConnection Open(string database)
        {
            var file = Path.Combine(_dataFolder, (string.IsNullOrEmpty(database) ? "master" : database) + ".sqlite");
            lock (CreateLock)
            {
                // Any database name without a file is created here, unlike SQL Server, which
                // refuses a login to a database that does not exist.
                bool isNew = !File.Exists(file);
                var connection = new SqliteConnection($"Data Source={file};Pooling=False");
                connection.Open();
                Execute(connection, "PRAGMA journal_mode=WAL; PRAGMA busy_timeout=15000;");
                if (isNew && _schemaFile != null)
                    Execute(connection, Translate(File.ReadAllText(_schemaFile)));
                return connection;
            }
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            using var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        /// <summary>T-SQL to SQLite: the table hints WITH (UPDLOCK, ROWLOCK) go, a number run into a keyword (=1WHERE) is split.</summary>
        public static string Translate(string sql)
        {
            // With the hints dropped, rows read are not update-locked as in SQL Server; only
            // SQLite's whole-database write lock keeps writers apart.
            sql = Regex.Replace(sql, @"WITH\s*\(\s*UPDLOCK\s*,\s*ROWLOCK\s*\)", "", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"(?<![\w\[\]@])(\d+)(?=[A-Za-z_])", "$1 ");
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                var tds = new TdsStream(client.GetStream());
                var session = new Session();
                try
                {
                    while (true)
                    {
                        var message = tds.Read();
                        if (message == null) break;
                        tds.Write(session.Handle(message.Value.Type, message.Value.Payload));
                    }
                }
                catch (IOException) { }
                finally { session.Dispose(); }
            }
        }
    }

    /// <summary>One client connection: its database, its open transaction, the requests it sends.</summary>
    public class Session : IDisposable
    {
        private SqliteConnection _db;
        private SqliteTransaction _transaction;
        private long _transactionId;
        private readonly Dictionary<string, Dictionary<string, string>> _declared = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public void Dispose()
        {
            _transaction?.Rollback();
            _db?.Dispose();
        }

        public byte[] Handle(byte type, byte[] payload)
        {
            var reply = new TokenWriter();
            switch (type)
            {
                case 0x12:
                    return TokenWriter.PreLogin();
                case 0x10:
                {
                    var login = new PayloadReader(payload);
                    var version = payload.Skip(4).Take(4).Reverse().ToArray();
                    // No user name or password is checked, unlike SQL Server, which rejects a
                    // failed login with error 18456.
                    var database = login.LoginField(68);
                    _db = Program.Open(database);
                    reply.Login(database, version);
                    reply.Done(0xFD, 0, 0, 0);
                    break;
                }
                case 0x01:
                {
                    var r = new PayloadReader(payload);
                    r.SkipAllHeaders();
                    Run(reply, r.Unicode((payload.Length - r.Position) / 2), new List<(string, object)>(), false);
                    break;
                }
                case 0x03:
                {
                    var r = new PayloadReader(payload);
                    r.SkipAllHeaders();
                    ushort nameLength = r.UShort();
                    string procedure = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLength);
                    r.UShort();
                    var parameters = new List<(string, object)>();
                    while (!r.AtEnd) parameters.Add(r.Parameter());
                    // Any procedure but sp_executesql gets error 2812, even one that SQL Server
                    // would run.
                    if (procedure != "sp_executesql")
                    {
                        reply.Error(2812, $"Could not find stored procedure '{procedure}'.");
                        reply.Done(0xFE, TokenWriter.DoneError, 0, 0);
                        break;
                    }
                    // The declarations in the second parameter are skipped, so each value keeps
                    // the type it was sent with rather than the declared one, unlike SQL Server.
                    Run(reply, (string)parameters[0].Item2, parameters.Skip(2).ToList(), true);
                    break;
                }
                case 0x0E:
                {
                    var r = new PayloadReader(payload);
                    r.SkipAllHeaders();
                    ushort request = r.UShort();
                    var descriptor = BitConverter.GetBytes(_transactionId);
                    if (request == 5)
                    {
                        // The isolation level and name in the request are ignored; SQLite's
                        // immediate transaction is used instead of SQL Server's.
                        _transaction = _db.BeginTransaction(deferred: false);
                        descriptor = BitConverter.GetBytes(++_transactionId);
                        reply.BeginTransaction(descriptor);
                    }
                    else if ((request == 7 || request == 8) && _transaction != null)
                    {
                        if (request == 7) _transaction.Commit(); else _transaction.Rollback();
                        _transaction = null;
                        reply.EndTransaction(request == 7, descriptor);
                    }
                    reply.Done(0xFD, 0, 0, 0);
                    break;
                }
                case 0x06:
                    reply.Done(0xFD, TokenWriter.DoneAttention, 0, 0);
                    break;
                default:
                    reply.Error(40000, $"Message type {type} is not supported by the stand-in.");
                    reply.Done(0xFD, TokenWriter.DoneError, 0, 0);
                    break;
            }
            return reply.ToArray();
        }

        /// <summary>Runs a batch; each statement's result set or row count goes into the reply.</summary>
        private void Run(TokenWriter reply, string sql, List<(string Name, object Value)> parameters, bool inProcedure)
        {
            byte doneToken = inProcedure ? (byte)0xFF : (byte)0xFD;
            try
            {
                using var command = _db.CreateCommand();
                command.Transaction = _transaction;
                command.CommandText = Program.Translate(sql);
                foreach (var (name, value) in parameters)
                    command.Parameters.AddWithValue(name, ToSqlite(value));
                var results = new List<Action<int>>();
                using (var reader = command.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0)
                        {
                            var schema = reader.GetSchemaTable();
                            var columns = Enumerable.Range(0, reader.FieldCount).Select(i => Describe(reader.GetName(i),
                                Declared(schema.Rows[i]["BaseTableName"] as string, schema.Rows[i]["BaseColumnName"] as string) ?? reader.GetDataTypeName(i))).ToList();
                            var rows = new List<object[]>();
                            while (reader.Read())
                                rows.Add(Enumerable.Range(0, columns.Count).Select(i => FromSqlite(reader.IsDBNull(i) ? null : reader.GetValue(i), columns[i])).ToArray());
                            results.Add(more =>
                            {
                                reply.Metadata(columns);
                                foreach (var row in rows) reply.Row(columns, row);
                                reply.Done(doneToken, more | TokenWriter.DoneCount, 0xC1, rows.Count);
                            });
                        }
                    } while (reader.NextResult());
                    // All changed rows give one count after the result sets, unlike SQL Server,
                    // which sends a count after each statement.
                    int affected = reader.RecordsAffected;
                    if (affected >= 0)
                        results.Add(more => reply.Done(doneToken, more | TokenWriter.DoneCount, 0xC5, affected));
                }
                if (results.Count == 0) results.Add(more => reply.Done(doneToken, more, 0xC1, 0));
                for (int i = 0; i < results.Count; i++)
                    results[i](inProcedure || i < results.Count - 1 ? TokenWriter.DoneMore : 0);
                if (inProcedure)
                {
                    reply.ReturnStatus(0);
                    reply.Done(0xFE, 0, 0, 0);
                }
            }
            catch (Exception e)
            {
                // Every statement failure is error 50000 with SQLite's message, never a SQL Server
                // number such as 2627 for a duplicate key.
                reply.Error(50000, e.Message);
                reply.Done(inProcedure ? (byte)0xFE : (byte)0xFD, TokenWriter.DoneError, 0, 0);
            }
        }

        /// <summary>A table column's declared type with its size, as the schema wrote it (null for an expression).</summary>
        private string Declared(string table, string column)
        {
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(column)) return null;
            if (!_declared.TryGetValue(table, out var columns))
            {
                columns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using var pragma = _db.CreateCommand();
                pragma.CommandText = $"PRAGMA table_info([{table}])";
                using var info = pragma.ExecuteReader();
                while (info.Read()) columns[info.GetString(1)] = info.GetString(2);
                _declared[table] = columns;
            }
            return columns.TryGetValue(column, out var type) ? type : null;
        }

        private static object ToSqlite(object value)
        {
            switch (value)
            {
                case null: return DBNull.Value;
                // Decimals are kept as doubles, losing digits past about fifteen that SQL Server's
                // decimal keeps.
                case decimal m: return (double)m;
                case DateTime t: return t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                default: return value;
            }
        }

        /// <summary>The column's type from its declared type (an expression's has none: a whole number is int).</summary>
        private static Column Describe(string name, string declared)
        {
            var d = (declared ?? "").ToLowerInvariant();
            var column = new Column { Name = name, Type = ColumnType.NVarChar };
            // Any declared type containing int, bigint and tinyint too, is answered as a four-byte
            // int, unlike SQL Server.
            if (d.StartsWith("smallint")) column.Type = ColumnType.SmallInt;
            else if (d.StartsWith("bit")) column.Type = ColumnType.Bit;
            else if (d.Contains("int")) column.Type = ColumnType.Int;
            else if (d.StartsWith("real") || d.StartsWith("float") || d.StartsWith("double")) column.Type = ColumnType.Float;
            else if (d.StartsWith("datetime") || d == "date") column.Type = ColumnType.DateTime;
            else if (d.StartsWith("decimal") || d.StartsWith("numeric"))
            {
                column.Type = ColumnType.Decimal;
                var m = Regex.Match(d, @"\((\d+)\s*,\s*(\d+)\)");
                if (m.Success) { column.Precision = byte.Parse(m.Groups[1].Value); column.Scale = byte.Parse(m.Groups[2].Value); }
            }
            return column;
        }

        private static object FromSqlite(object value, Column column)
        {
            if (value == null) return null;
            switch (column.Type)
            {
                case ColumnType.Decimal: return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case ColumnType.DateTime: return value is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : Convert.ToDateTime(value);
                case ColumnType.NVarChar: return Convert.ToString(value, CultureInfo.InvariantCulture);
                default: return value;
            }
        }
    }
}
