// Part of the server replacement: turns the T-SQL forms the app sends into SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace APP_WebServers.seltefen
{
    enum K { Word, Name, Var, Num, Str, Op }

    sealed record Tok(K Kind, string Text)
    {
        public bool Is(params string[] words) => (Kind == K.Word || Kind == K.Op) && words.Any(w => string.Equals(Text, w, StringComparison.OrdinalIgnoreCase));
    }

    static class TSql
    {
        static readonly Regex DateText = new(@"^(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T](\d{1,2}):(\d{1,2})(?::(\d{1,2}))?(?:\.\d+)?)?$");
        static readonly string[] Starters = { "INSERT", "UPDATE", "DELETE", "DECLARE", "OPEN", "FETCH", "WHILE", "BEGIN", "IF", "CLOSE", "DEALLOCATE", "DROP" };
        static readonly string[] ClauseEnd = { "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "LIMIT" };
        static readonly string[] NotAlias = { "ON", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER" };
        static readonly string[] NotOperand = { "AND", "OR", "NOT", "IN", "ON", "WHERE", "WHEN", "THEN", "ELSE", "AS", "SELECT", "FROM", "VALUES", "EXISTS" };

        // A date as the app formats it (current culture) becomes 'yyyy-MM-dd HH:mm:ss', the form the database keeps.
        public static string NormalDate(string s)
        {
            var m = DateText.Match(s.Trim());
            string text = m.Success ? string.Format("{0}-{1}-{2} {3}:{4}:{5}", m.Groups[1], m.Groups[2], m.Groups[3], m.Groups[4].Success ? m.Groups[4] : "0", m.Groups[5].Success ? m.Groups[5] : "0", m.Groups[6].Success ? m.Groups[6] : "0") : null;
            return DateTime.TryParseExact(text, "yyyy-M-d H:m:s", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : null;
        }

        public static List<Tok> Lex(string s)
        {
            var t = new List<Tok>();
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && At(s, i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; continue; }
                if (c == '/' && At(s, i + 1) == '*') { i = s.IndexOf("*/", i + 2, StringComparison.Ordinal) + 2; continue; }
                if ((c == 'N' || c == 'n') && At(s, i + 1) == '\'') { i++; c = '\''; }
                int j = i + 1;
                if (c == '\'')
                {
                    var b = new StringBuilder();
                    for (; ; j++)
                    {
                        if (s[j] == '\'' && At(s, j + 1) == '\'') { b.Append('\''); j++; }
                        else if (s[j] == '\'') break;
                        else b.Append(s[j]);
                    }
                    t.Add(new Tok(K.Str, b.ToString())); i = j + 1; continue;
                }
                if (c == '[' || c == '"')
                {
                    j = s.IndexOf(c == '[' ? ']' : '"', j);
                    t.Add(new Tok(K.Name, s[(i + 1)..j])); i = j + 1; continue;
                }
                if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
                {
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '$' || s[j] == '#')) j++;
                    string w = s[i..j];
                    t.Add(c == '@' ? new Tok(K.Var, "@" + w.TrimStart('@')) : c == '#' ? new Tok(K.Name, w) : new Tok(K.Word, w));
                    i = j; continue;
                }
                if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(s, j))))
                {
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    t.Add(new Tok(K.Num, s[i..j])); i = j; continue;
                }
                string two = j < s.Length ? s.Substring(i, 2) : "";
                if (two is "<=" or ">=" or "<>" or "!=" or "||") { t.Add(new Tok(K.Op, two)); i += 2; continue; }
                t.Add(new Tok(K.Op, c.ToString())); i = j;
            }
            return t;
        }

        static char At(string s, int i) => i < s.Length ? s[i] : '\0';

        public static string Emit(IEnumerable<Tok> tokens)
        {
            var b = new StringBuilder();
            Tok prev = null;
            foreach (var t in tokens)
            {
                if (prev != null && !(t.Is(".", ",", ")") || prev.Is(".", "(") || (t.Is("(") && prev.Kind == K.Word))) b.Append(' ');
                b.Append(t.Kind switch
                {
                    K.Str => "'" + t.Text.Replace("'", "''") + "'",
                    K.Name => "\"" + t.Text + "\"",
                    _ => t.Text
                });
                prev = t;
            }
            return b.ToString();
        }

        // Statements of a batch: split at ';' and, as T-SQL allows, where the next statement's keyword begins.
        public static List<List<Tok>> Split(List<Tok> t)
        {
            var all = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0, cases = 0;
            foreach (var x in t)
            {
                bool end = depth == 0 && (x.Is(";") || (cur.Count > 0 && (x.Is(Starters) || (x.Is("END") && cases == 0)
                    || (x.Is("SELECT") && !cur[^1].Is("UNION", "ALL", "EXCEPT", "INTERSECT", "FOR") && !cur[0].Is("INSERT")))));
                if (end && cur.Count > 0) { all.Add(cur); cur = new List<Tok>(); }
                if (!x.Is(";") || depth > 0) cur.Add(x);
                if (x.Is("(")) depth++;
                if (x.Is(")")) depth--;
                if (x.Is("CASE")) cases++;
                if (x.Is("END") && cases > 0) cases--;
            }
            if (cur.Count > 0) all.Add(cur);
            return all;
        }

        public static List<Tok> Translate(List<Tok> s) => Into(Joins(Top(Plus(Funcs(s)))));

        // N'' is gone in Lex; here: date literals, ISNULL, and the type/part argument of CONVERT and DATENAME made a string.
        static List<Tok> Funcs(List<Tok> s)
        {
            var o = new List<Tok>();
            for (int i = 0; i < s.Count; i++)
            {
                var t = s[i];
                bool call = i + 1 < s.Count && s[i + 1].Is("(") && t.Kind == K.Word;
                if (t.Kind == K.Str && NormalDate(t.Text) is string d) o.Add(new Tok(K.Str, d));
                else if (call && t.Is("ISNULL")) o.Add(new Tok(K.Word, "IFNULL"));
                else if (call && t.Is("CONVERT", "DATENAME"))
                {
                    int j = i + 2, depth = 0;
                    for (; depth > 0 || !s[j].Is(","); j++) depth += s[j].Is("(") ? 1 : s[j].Is(")") ? -1 : 0;
                    o.Add(t); o.Add(s[i + 1]); o.Add(new Tok(K.Str, string.Concat(s.Skip(i + 2).Take(j - i - 2).Select(x => x.Text))));
                    i = j - 1;
                }
                else o.Add(t);
            }
            return o;
        }

        // T-SQL '+' joins strings: a '+' chain with a string literal in it becomes XST_ADD(..), which adds or joins as T-SQL would.
        static List<Tok> Plus(List<Tok> s)
        {
            var o = new List<Tok>();
            for (int i = 0; i < s.Count; i++)
            {
                var ops = new List<(int, int)>();
                for (int b = i, e; (e = OperandEnd(s, b)) >= 0; b = e + 2)
                {
                    ops.Add((b, e));
                    if (e + 1 >= s.Count || !s[e + 1].Is("+")) break;
                }
                int end = ops.Count > 1 ? ops[^1].Item2 : -1;
                if (end < 0 || !ops.Any(p => p.Item1 == p.Item2 && s[p.Item1].Kind == K.Str)
                    || (i > 0 && s[i - 1].Is("-", "*", "/", "%", ".")) || (end + 1 < s.Count && s[end + 1].Is("-", "*", "/", "%")))
                {
                    o.Add(s[i]); continue;
                }
                o.Add(new Tok(K.Word, "XST_ADD")); o.Add(new Tok(K.Op, "("));
                foreach (var (b, e) in ops)
                {
                    if (b != ops[0].Item1) o.Add(new Tok(K.Op, ","));
                    o.AddRange(s.Skip(b).Take(e - b + 1));
                }
                o.Add(new Tok(K.Op, ")"));
                i = end;
            }
            return o;
        }

        static int OperandEnd(List<Tok> s, int b)
        {
            if (b >= s.Count) return -1;
            var t = s[b];
            if (t.Is(NotOperand)) return -1;
            if (t.Is("(")) return Close(s, b);
            if (t.Kind == K.Word && b + 1 < s.Count && s[b + 1].Is("(")) return Close(s, b + 1);
            if (t.Kind is K.Word or K.Name)
            {
                while (b + 2 < s.Count && s[b + 1].Is(".")) b += 2;
                return b;
            }
            return t.Kind is K.Var or K.Str or K.Num ? b : -1;
        }

        static int Close(List<Tok> s, int i)
        {
            for (int depth = 0; ; i++)
            {
                if (s[i].Is("(")) depth++;
                if (s[i].Is(")") && --depth == 0) return i;
            }
        }

        // SELECT TOP n / TOP (n) -> LIMIT n at the end of that SELECT.
        static List<Tok> Top(List<Tok> s)
        {
            var o = new List<Tok>();
            var open = new Stack<(int Depth, string N)>();
            int depth = 0;
            for (int i = 0; i < s.Count; i++)
            {
                var t = s[i];
                if (t.Is(")"))
                {
                    if (open.Count > 0 && open.Peek().Depth == depth) { o.Add(new Tok(K.Word, "LIMIT")); o.Add(new Tok(K.Num, open.Pop().N)); }
                    depth--;
                }
                if (t.Is("("))
                    depth++;
                o.Add(t);
                if (!t.Is("SELECT")) continue;
                if (s[i + 1].Is("DISTINCT")) o.Add(s[++i]);
                if (!s[i + 1].Is("TOP")) continue;
                i += 2;
                if (s[i].Is("(")) { open.Push((depth, s[i + 1].Text)); i += 2; }
                else open.Push((depth, s[i].Text));
            }
            while (open.Count > 0) { o.Add(new Tok(K.Word, "LIMIT")); o.Add(new Tok(K.Num, open.Pop().N)); }
            return o;
        }

        // The nested join form `A JOIN B JOIN C ON .. ON ..` (an ON closes the nearest open JOIN) -> `A JOIN (B JOIN C ON ..) ON ..`.
        static List<Tok> Joins(List<Tok> s)
        {
            var o = new List<Tok>();
            for (int i = 0; i < s.Count; i++)
            {
                if (s[i].Is("("))
                {
                    int j = Close(s, i);
                    o.Add(s[i]); o.AddRange(Joins(s.GetRange(i + 1, j - i - 1))); o.Add(s[j]);
                    i = j;
                }
                else if (s[i].Is("FROM"))
                {
                    int j = i + 1;
                    for (int depth = 0; j < s.Count && (depth > 0 || !s[j].Is(ClauseEnd)); j++) depth += s[j].Is("(") ? 1 : s[j].Is(")") ? -1 : 0;
                    var from = new FromClause(s.GetRange(i + 1, j - i - 1));
                    o.Add(s[i]); o.AddRange(from.Source().Toks);
                    i = j - 1;
                }
                else o.Add(s[i]);
            }
            return o;
        }

        sealed class FromClause
        {
            readonly List<Tok> s;
            int p;
            public FromClause(List<Tok> s) => this.s = s;
            Tok Peek => p < s.Count ? s[p] : null;
            bool JoinNext => Peek != null && (Peek.Is(",", "JOIN", "INNER", "CROSS", "FULL") || (Peek.Is("LEFT", "RIGHT") && !(p + 1 < s.Count && s[p + 1].Is("("))));

            public (List<Tok> Toks, bool Joined) Source()
            {
                var left = Primary();
                bool joined = false;
                while (JoinNext)
                {
                    var jt = new List<Tok>();
                    bool cross = Peek.Is(",", "CROSS");
                    while (!jt.Any() || !jt[^1].Is("JOIN", ",")) jt.Add(s[p++]);
                    var right = cross ? (Primary(), false) : Source();
                    left.AddRange(jt);
                    if (right.Item2) { left.Add(new Tok(K.Op, "(")); left.AddRange(right.Item1); left.Add(new Tok(K.Op, ")")); }
                    else left.AddRange(right.Item1);
                    if (Peek != null && Peek.Is("ON"))
                    {
                        int b = p++;
                        for (int depth = 0; Peek != null && (depth > 0 || !(JoinNext || Peek.Is("ON"))); p++) depth += Peek.Is("(") ? 1 : Peek.Is(")") ? -1 : 0;
                        left.AddRange(Joins(s.GetRange(b, p - b)));
                    }
                    joined = true;
                }
                return (left, joined);
            }

            List<Tok> Primary()
            {
                var o = new List<Tok>();
                if (Peek.Is("("))
                {
                    int j = Close(s, p);
                    o.Add(s[p]); o.AddRange(Joins(s.GetRange(p + 1, j - p - 1))); o.Add(s[j]);
                    p = j + 1;
                }
                else
                {
                    o.Add(s[p++]);
                    while (Peek != null && Peek.Is(".")) { o.Add(s[p++]); o.Add(s[p++]); }
                }
                if (Peek != null && Peek.Is("AS")) o.Add(s[p++]);
                if (Peek != null && Peek.Kind is K.Word or K.Name && !Peek.Is(NotAlias)) o.Add(s[p++]);
                return o;
            }
        }

        // SELECT .. INTO #t FROM .. -> CREATE TEMP TABLE "#t" AS SELECT .. FROM ..
        static List<Tok> Into(List<Tok> s)
        {
            if (!s[0].Is("SELECT")) return s;
            int depth = 0;
            for (int i = 0; i < s.Count; i++)
            {
                depth += s[i].Is("(") ? 1 : s[i].Is(")") ? -1 : 0;
                if (depth != 0 || !s[i].Is("INTO")) continue;
                var o = new List<Tok> { new(K.Word, "CREATE"), new(K.Word, "TEMP"), new(K.Word, "TABLE"), s[i + 1], new(K.Word, "AS") };
                o.AddRange(s.Take(i)); o.AddRange(s.Skip(i + 2));
                return o;
            }
            return s;
        }
    }
}
