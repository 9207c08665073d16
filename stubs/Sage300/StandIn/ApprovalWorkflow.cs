/*
 * Stand-in for the Sage-side work of the approval view WW0990, shared by the framework and COM
 * stand-ins. Submit (command 1) copies an A/P payment batch of the sample company, with its
 * payments, their documents and distributions, into the approval database, with the approval type,
 * levels and default approvals of the company's settings in the product INI. Approve (command 2)
 * sets the A/P batch Ready to Post and takes the payments that were not approved out of it: into a
 * new batch, whose number comes back in field 5, when the company puts them there. The approval
 * database is the one that WW_APPROVAL_DATABASE (a connection string) names.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Sage300.StandIn
{
    public static class ApprovalWorkflow
    {
        private const int FieldCommand = 1, FieldBatch = 2, FieldEmail = 3, FieldFlags = 4, FieldNewBatch = 5;
        private const int FlagChangeSystemBatch = 1;

        public static void Process(ViewCursor view)
        {
            var company = view.Company.Trim();
            var number = decimal.Truncate(decimal.Parse((string)view.Get(FieldBatch), CultureInfo.InvariantCulture));
            switch ((short)view.Get(FieldCommand))
            {
                case 1: Submit(company, number, (string)view.Get(FieldEmail), (int)view.Get(FieldFlags), view.User); break;
                case 2: view.Put(FieldNewBatch, Approve(company, number)); break;
                default: throw new InvalidOperationException("WW0990: unknown command " + view.Get(FieldCommand));
            }
        }

        private static SqlConnection ApprovalDatabase()
        {
            var connection = new SqlConnection(Environment.GetEnvironmentVariable("WW_APPROVAL_DATABASE"));
            connection.Open();
            return connection;
        }

        /// <summary>The values of the company's section of the product INI.</summary>
        private static Dictionary<string, string> CompanySettings(string company)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string section = null;
            foreach (var raw in File.ReadAllLines(Path.Combine(SampleData.Root, "Company", "LansaTraChqApproval.ini")))
            {
                var line = raw.Trim();
                if (line.StartsWith("["))
                    section = line.Trim('[', ']');
                else if (string.Equals(section, company, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                    values[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return values;
        }

        private static decimal Number(Dictionary<string, string> settings, string key)
        {
            string text;
            decimal value;
            return settings.TryGetValue(key, out text) && decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static Dictionary<string, object> Copy(JObject row, params string[] leaveOut)
        {
            return row.Properties().Where(p => !leaveOut.Contains(p.Name))
                .ToDictionary(p => p.Name, p => p.Name.StartsWith("DATE") ? (object)DateTime.Parse((string)p.Value, CultureInfo.InvariantCulture) : p.Value.ToObject<object>());
        }

        private static bool SameBatch(JObject row, decimal number)
        {
            return (decimal)row["CNTBTCH"] == number;
        }

        private static void Submit(string company, decimal number, string email, int flags, string user)
        {
            var batch = SampleData.Load(company, "APBTA").FirstOrDefault(b => (string)b["PAYMTYPE"] == "PY" && SameBatch(b, number));
            if (batch == null)
                throw new InvalidOperationException(string.Format("Batch {0} does not exist.", number));
            if ((short)batch["BATCHSTAT"] != 1)
                throw new InvalidOperationException(string.Format("Batch {0} is not open.", number));
            if ((short)batch["BATCHTYPE"] == 4 && (flags & FlagChangeSystemBatch) == 0)
                throw new InvalidOperationException(string.Format("Batch {0} is a system batch, which cannot be submitted.", number));

            var settings = CompanySettings(company);
            var type = (short)Number(settings, "ApprovalType");
            var levels = (short)(settings.ContainsKey("ApprovalLevels") ? Number(settings, "ApprovalLevels") : 2);
            var byAmount = type == 0 || type == 2;
            var entries = SampleData.Load(company, "APTCR").Where(e => SameBatch(e, number)).ToList();
            var counts = new short[4];

            using (var db = ApprovalDatabase())
            {
                var exists = db.CreateCommand();
                exists.CommandText = "SELECT COUNT(*) FROM [APBTA] WHERE [AUDTORG]=@org AND [CNTBTCH]=@batch";
                exists.Parameters.AddWithValue("@org", company);
                exists.Parameters.AddWithValue("@batch", number);
                if ((int)exists.ExecuteScalar() != 0)
                    throw new InvalidOperationException(string.Format("Batch {0} has already been submitted for approval.", number));

                using (var transaction = db.BeginTransaction())
                {
                    foreach (var entry in entries)
                    {
                        var row = Copy(entry);
                        var amount = (decimal)entry["AMTRMITHC"];
                        for (int level = 1; level <= 3; level++)
                        {
                            bool needed = level <= levels && (level == 1 || !byAmount || amount > Number(settings, "ApprovalLevelAmount" + level));
                            if (needed)
                                counts[level]++;
                            bool approved = DefaultApproval((int)Number(settings, "ApprovalDefault"), amount, Number(settings, "ApprovalDefaultAmount"));
                            row["APPROVED" + level] = (short)(needed ? (approved ? 1 : 0) : (level <= levels ? 1 : 0));
                            row["AUSER" + level] = needed || level > levels ? "" : "*";
                        }
                        row["COMMENT"] = "";
                        InsertWith(db, transaction, "APTCR", row);
                    }
                    foreach (var detail in SampleData.Load(company, "APTCP").Where(d => SameBatch(d, number)))
                        InsertWith(db, transaction, "APTCP", Copy(detail));
                    foreach (var distribution in SampleData.Load(company, "APTCN").Where(d => SameBatch(d, number)))
                        InsertWith(db, transaction, "APTCN", Copy(distribution));

                    var header = Copy(batch, "PAYMTYPE", "BATCHTYPE", "DATELSTEDT", "SWPRINTED", "SRCEAPPL");
                    var bank = SampleData.Load(company, "BKACCT").FirstOrDefault(b => (string)b["BANK"] == (string)batch["IDBANK"]);
                    var currency = SampleData.Load(company, "CSCCD").FirstOrDefault(c => (string)c["CURID"] == (string)batch["CODECURN"]);
                    var submitter = SampleData.Users().FirstOrDefault(u => u[0] == user);
                    header["AUDTORG"] = company;
                    header["BANKDESC"] = bank == null ? "" : (string)bank["NAME"];
                    header["DELETED"] = (short)0;
                    header["ALEVEL"] = levels;
                    header["AUDTUSER"] = user;
                    header["ATYPE"] = type;
                    header["DECCURN"] = currency == null ? (short)2 : (short)currency["DECIMALS"];
                    header["SUBNAME"] = submitter == null ? user : submitter[1];
                    header["SUBEMAIL"] = email ?? "";
                    header["WRITECOUNT"] = 0;
                    for (int level = 1; level <= 3; level++)
                    {
                        header["APPROVED" + level] = (short)0;
                        header["AUSER" + level] = "";
                        header["COUNT" + level] = counts[level];
                    }
                    InsertWith(db, transaction, "APBTA", header);

                    var known = db.CreateCommand();
                    known.Transaction = transaction;
                    known.CommandText = "SELECT COUNT(*) FROM [CSCOM] WHERE [AUDTORG]=@org";
                    known.Parameters.AddWithValue("@org", company);
                    if ((int)known.ExecuteScalar() == 0)
                        InsertWith(db, transaction, "CSCOM", new Dictionary<string, object> { { "AUDTORG", company }, { "CONAME", (string)SampleData.Load(company, "CSCOM").First()["CONAME"] } });
                    transaction.Commit();
                }
            }
        }

        private static void InsertWith(SqlConnection db, SqlTransaction transaction, string table, IDictionary<string, object> row)
        {
            using (var command = db.CreateCommand())
            {
                var names = row.Keys.ToList();
                command.Transaction = transaction;
                command.CommandText = string.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", table,
                    string.Join(", ", names.Select(n => "[" + n + "]")), string.Join(", ", names.Select(n => "@" + n)));
                foreach (var name in names)
                    command.Parameters.AddWithValue("@" + name, row[name] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The default approval of a payment: 0 approved, 1 not approved, 2 approved up to the amount.</summary>
        private static bool DefaultApproval(int rule, decimal amount, decimal limit)
        {
            return rule == 0 || (rule == 2 && amount <= limit);
        }

        /// <summary>Sets the batch Ready to Post; its payments not approved at every level leave it. Returns the new batch's number, or 0.</summary>
        private static decimal Approve(string company, decimal number)
        {
            var notApproved = new List<decimal>();
            using (var db = ApprovalDatabase())
            using (var command = db.CreateCommand())
            {
                command.CommandText = "SELECT [CNTENTR] FROM [APTCR] INNER JOIN [APBTA] ON [APBTA].[AUDTORG]=[APTCR].[AUDTORG] AND [APBTA].[CNTBTCH]=[APTCR].[CNTBTCH] " +
                    "WHERE [APTCR].[AUDTORG]=@org AND [APTCR].[CNTBTCH]=@batch AND (([APTCR].[APPROVED1]=0) OR ([ALEVEL]>=2 AND [APTCR].[APPROVED2]=0) OR ([ALEVEL]>=3 AND [APTCR].[APPROVED3]=0))";
                command.Parameters.AddWithValue("@org", company);
                command.Parameters.AddWithValue("@batch", number);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        notApproved.Add(reader.GetDecimal(0));
            }

            lock (SampleData.Lock)
            {
                var batches = SampleData.Load(company, "APBTA");
                var batch = batches.First(b => (string)b["PAYMTYPE"] == "PY" && SameBatch(b, number));
                batch["BATCHSTAT"] = 7;
                decimal newNumber = 0;
                bool intoNewBatch = notApproved.Count > 0 && new[] { "YES", "TRUE", "1" }.Contains((CompanySettings(company).TryGetValue("PutRejectedInNewBatch", out var put) ? put : "").ToUpperInvariant());
                JObject moved = null;
                if (intoNewBatch)
                {
                    newNumber = decimal.Truncate(batches.Max(b => (decimal)b["CNTBTCH"])) + 1;
                    moved = (JObject)batch.DeepClone();
                    moved["CNTBTCH"] = newNumber;
                    moved["BATCHSTAT"] = 1;
                    moved["BATCHDESC"] = string.Format("Not approved in batch {0}", number);
                    batches.Add(moved);
                }
                foreach (var table in new[] { "APTCR", "APTCP", "APTCN" })
                {
                    var entryField = table == "APTCR" ? "CNTENTR" : "CNTRMIT";
                    var rows = SampleData.Load(company, table);
                    var leaving = rows.Where(r => SameBatch(r, number) && notApproved.Contains((decimal)r[entryField])).ToList();
                    foreach (var row in leaving)
                    {
                        if (intoNewBatch)
                        {
                            row["CNTBTCH"] = newNumber;
                            if (row["BATCH"] != null) row["BATCH"] = newNumber;
                        }
                        else
                            rows.Remove(row);
                    }
                    SampleData.Save(company, table, rows);
                }
                var entries = SampleData.Load(company, "APTCR");
                foreach (var header in new[] { batch, moved }.Where(b => b != null))
                {
                    var own = entries.Where(e => SameBatch(e, (decimal)header["CNTBTCH"])).ToList();
                    header["CNTENTER"] = own.Count;
                    header["AMTENTER"] = own.Sum(e => (decimal)e["AMTRMIT"]);
                }
                SampleData.Save(company, "APBTA", batches);
                return newNumber;
            }
        }
    }
}
