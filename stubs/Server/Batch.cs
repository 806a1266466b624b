// Part of the server replacement: runs one T-SQL batch on SQLite (variables, cursors, IF, WHILE; one DataTable per SELECT).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace APP_WebServers.seltefen
{
    sealed class Batch
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly SqliteConnection db;
        readonly SqliteTransaction tx;
        readonly Dictionary<string, object> vars = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, List<Tok>> cursorSql = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Queue<object[]>> cursors = new(StringComparer.OrdinalIgnoreCase);
        public readonly DataSet Result = new();
        public int Changes;

        public Batch(SqliteConnection db, SqliteTransaction tx, (string, object)[] args)
        {
            this.db = db;
            this.tx = tx;
            foreach (var (name, value) in args)
                vars[name] = value;
            db.CreateFunction("GETDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", Inv));
            db.CreateFunction<string, object, object>("CONVERT", ConvertTo);
            db.CreateFunction<string, object, object, object>("CONVERT", (type, v, style) => ConvertTo(type, v));
            db.CreateFunction<string, object, object>("DATENAME", DateName);
            db.CreateFunction("XST_ADD", (object[] a) => Add(a));
        }

        public void Run(string sql)
        {
            var list = TSql.Split(TSql.Lex(sql));
            for (int i = 0; i < list.Count;)
                Exec(list, ref i);
        }

        void Exec(List<List<Tok>> list, ref int i)
        {
            var s = list[i++];
            if (s[0].Is("BEGIN"))
            {
                while (!list[i][0].Is("END")) Exec(list, ref i);
                i++;
            }
            else if (s[0].Is("IF"))
            {
                if (Test(s)) Exec(list, ref i);
                else Skip(list, ref i);
            }
            else if (s[0].Is("WHILE"))
            {
                int body = i;
                while (Test(s)) { i = body; Exec(list, ref i); }
                i = body;
                Skip(list, ref i);
            }
            else if (s[0].Is("DECLARE") && s.Any(t => t.Is("CURSOR")))
                cursorSql[s[1].Text] = s.SkipWhile(t => !t.Is("FOR")).Skip(1).ToList();
            else if (s[0].Is("DECLARE"))
                foreach (var v in s.Where(t => t.Kind == K.Var)) vars[v.Text] = null;
            else if (s[0].Is("OPEN"))
            {
                using var cmd = Command(cursorSql[s[1].Text]);
                using var r = cmd.ExecuteReader();
                cursors[s[1].Text] = new Queue<object[]>(Rows(r));
            }
            else if (s[0].Is("FETCH"))
            {
                var q = cursors[s[s.FindIndex(t => t.Is("FROM")) + 1].Text];
                var into = s.SkipWhile(t => !t.Is("INTO")).Where(t => t.Kind == K.Var).ToList();
                var row = q.Count > 0 ? q.Dequeue() : null;
                for (int k = 0; row != null && k < into.Count; k++) vars[into[k].Text] = row[k];
                vars["@FETCH_STATUS"] = row != null ? 0 : -1;
            }
            else if (!s[0].Is("CLOSE", "DEALLOCATE"))
            {
                using var cmd = Command(s);
                if (cmd.CommandText.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                    Result.Tables.Add(Read(cmd, Result.Tables.Count == 0 ? "Table" : "Table" + Result.Tables.Count));
                else
                    Changes += cmd.ExecuteNonQuery();
            }
        }

        static void Skip(List<List<Tok>> list, ref int i)
        {
            var s = list[i++];
            if (s[0].Is("BEGIN"))
            {
                while (!list[i][0].Is("END")) Skip(list, ref i);
                i++;
            }
            else if (s[0].Is("IF", "WHILE"))
                Skip(list, ref i);
        }

        bool Test(List<Tok> s)
        {
            var q = new List<Tok> { new(K.Word, "SELECT"), new(K.Word, "CASE"), new(K.Word, "WHEN") };
            q.AddRange(s.Skip(1));
            q.AddRange(new Tok[] { new(K.Word, "THEN"), new(K.Num, "1"), new(K.Word, "ELSE"), new(K.Num, "0"), new(K.Word, "END") });
            using var cmd = Command(q);
            return Convert.ToInt64(cmd.ExecuteScalar()) == 1;
        }

        SqliteCommand Command(List<Tok> s)
        {
            var t = TSql.Translate(s);
            var cmd = db.CreateCommand();
            cmd.Transaction = tx;
            cmd.CommandText = TSql.Emit(t);
            foreach (var v in t.Where(x => x.Kind == K.Var).Select(x => x.Text).Distinct())
                cmd.Parameters.AddWithValue(v, vars.TryGetValue(v, out var o) && o != null ? o : DBNull.Value);
            return cmd;
        }

        static List<object[]> Rows(SqliteDataReader r)
        {
            var rows = new List<object[]>();
            while (r.Read())
            {
                var v = new object[r.FieldCount];
                r.GetValues(v);
                rows.Add(v);
            }
            return rows;
        }

        // Column types as SQL Server would give them: from the declared type of a table column, else from the values.
        static DataTable Read(SqliteCommand cmd, string name)
        {
            using var r = cmd.ExecuteReader();
            var decl = r.GetSchemaTable().Rows.Cast<DataRow>().Select(x => x["BaseTableName"] is string ? (string)x["DataTypeName"] : "").ToList();
            var rows = Rows(r);
            var dt = new DataTable(name);
            for (int c = 0; c < r.FieldCount; c++)
            {
                string n = Regex.Replace(r.GetName(c), @":\d+$", ""), u = n;   // SQLite names the columns of a parenthesized join "ID:2"
                for (int k = 1; dt.Columns.Contains(u); k++) u = n + k;
                var col = dt.Columns.Add(u, TypeOf(decl[c].ToUpperInvariant(), rows.Select(v => v[c]).Where(v => v is not DBNull).ToList()));
                if (col.DataType == typeof(DateTime)) col.DateTimeMode = DataSetDateTime.Unspecified;
            }
            foreach (var v in rows)
                dt.Rows.Add(v.Select((x, c) => Cell(x, dt.Columns[c].DataType)).ToArray());
            return dt;
        }

        static Type TypeOf(string decl, List<object> v)
        {
            bool small = v.All(x => x is not long l || (l >= int.MinValue && l <= int.MaxValue));
            if (decl.Contains("INT")) return small ? typeof(int) : typeof(long);
            if (decl.Contains("CHAR") || decl.Contains("TEXT")) return typeof(string);
            if (decl.Contains("REAL") || decl.Contains("FLOA") || decl.Contains("DOUB")) return typeof(double);
            if (decl.Contains("DATE") || decl.Contains("TIME")) return typeof(DateTime);
            if (v.Count == 0 || v.All(x => x is long)) return small ? typeof(int) : typeof(long);
            if (v.All(x => x is long or double)) return typeof(double);
            if (v.All(x => x is string s && TSql.NormalDate(s) != null)) return typeof(DateTime);
            return typeof(string);
        }

        static object Cell(object v, Type t)
        {
            if (v is DBNull) return v;
            if (t == typeof(string)) return Convert.ToString(v, Inv);
            if (t == typeof(DateTime)) return DateTime.TryParse(v.ToString(), Inv, DateTimeStyles.None, out var d) ? d : DBNull.Value;
            if (v is not string) return Convert.ChangeType(v, t, Inv);
            return double.TryParse((string)v, NumberStyles.Float, Inv, out var n) ? Convert.ChangeType(n, t, Inv) : DBNull.Value;
        }

        // CONVERT(type, x[, style]) for the types the app converts to.
        static object ConvertTo(string type, object v)
        {
            type = type.ToUpperInvariant();
            if (v is null or DBNull) return null;
            if (type.Contains("DATE")) return TSql.NormalDate(v.ToString());
            if (type.Contains("INT")) return (long)Math.Truncate(Convert.ToDouble(v, Inv));
            if (type.Contains("CHAR")) return Convert.ToString(v, Inv);
            return Convert.ToDouble(v, Inv);
        }

        // DATENAME(part, date) for the year, month and day parts (month as SQL Server's Chinese language names it: 01..12).
        static object DateName(string part, object v)
        {
            if (v is null or DBNull) return null;
            var d = DateTime.Parse(v.ToString(), Inv);
            return part.ToUpperInvariant() switch
            {
                "YYYY" or "YY" or "YEAR" => d.Year.ToString(Inv),
                "MM" or "M" or "MONTH" => d.Month.ToString("00", Inv),
                _ => d.Day.ToString(Inv)
            };
        }

        // T-SQL '+': strings join (a date-like result is read as that date, as SQL Server converts it for a datetime comparison), numbers add.
        static object Add(object[] a)
        {
            if (a.Any(x => x is null or DBNull)) return null;
            if (a.All(x => x is string))
            {
                string s = string.Concat(a);
                return TSql.NormalDate(s) ?? s;
            }
            if (a.All(x => x is long || (x is string s && long.TryParse(s, out _)))) return a.Sum(x => Convert.ToInt64(x, Inv));
            return a.Sum(x => Convert.ToDouble(x, Inv));
        }
    }
}
