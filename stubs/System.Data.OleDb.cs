// STAND-IN for System.Data.OleDb as used against the Windows Search index (Mono's OleDb throws
// NotImplementedException and the index exists only on Windows). This is not that library: it
// is a small replacement with only the members SearchTools.SearchUserQuery calls. Being compiled
// from the program's own sources, these types win over System.Data's (warning CS0436 is
// expected). The command really runs the SQL made by the Microsoft.Search.Interop stand-in:
// it walks the files of the scope folder (subfolders too) with the item type's extension and
// keeps those whose text (tags stripped, case ignored) holds every Contains('word').
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace System.Data.OleDb
{
	public sealed class OleDbConnection : IDisposable
	{
		public string ConnectionString { get; private set; }
		internal bool IsOpen { get; private set; }

		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public void Open()
		{
			IsOpen = true;
		}

		public void Dispose()
		{
			IsOpen = false;
		}
	}

	public sealed class OleDbCommand : IDisposable
	{
		readonly string sql;
		readonly OleDbConnection connection;

		public OleDbCommand(string sql, OleDbConnection connection)
		{
			this.sql = sql;
			this.connection = connection;
		}

		const string Literal = @"'((?:[^']|'')*)'";
		static readonly Regex SelectRx = new Regex(@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+\S+(?:\s+WHERE\s+(?<where>.*?))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex ConditionRx = new Regex(@"\G\s*(?:AND\s+)?(?:Contains\(\s*System\.ItemType\s*,\s*(?<type>" + Literal + @")\s*\)|scope\s*=\s*(?<scope>" + Literal + @")|Contains\(\s*(?<word>" + Literal + @")\s*\))\s*", RegexOptions.IgnoreCase);
		static readonly Regex TitleRx = new Regex(@"<title[^>]*>(.*?)</title\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		static readonly Regex NonTextRx = new Regex(@"<!--.*?-->|<script\b.*?</script\s*>|<style\b.*?</style\s*>|<[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		static string Unquote(string literal)
		{
			return literal.Substring(1, literal.Length - 2).Replace("''", "'");
		}

		public OleDbDataReader ExecuteReader()
		{
			if (connection == null || !connection.IsOpen)
				throw new InvalidOperationException("ExecuteReader requires an open connection.");
			Match select = SelectRx.Match(sql ?? "");
			if (!select.Success)
				throw new InvalidOperationException("Unsupported SQL: " + sql);
			FSharpList<string> columns = ListModule.OfArray(Array.ConvertAll(select.Groups["cols"].Value.Split(','), c => c.Trim()));

			FSharpList<string> scopes = FSharpList<string>.Empty;
			FSharpList<string> words = FSharpList<string>.Empty;
			string itemType = null;
			string where = select.Groups["where"].Value;
			int pos = 0;
			while (pos < where.Length)
			{
				Match m = ConditionRx.Match(where, pos);
				if (!m.Success || m.Length == 0)
					throw new InvalidOperationException("Unsupported SQL condition: " + where.Substring(pos));
				if (m.Groups["type"].Success) itemType = Unquote(m.Groups["type"].Value);
				if (m.Groups["scope"].Success) scopes = FSharpList<string>.Cons(Unquote(m.Groups["scope"].Value), scopes);
				if (m.Groups["word"].Success) words = FSharpList<string>.Cons(Unquote(m.Groups["word"].Value), words);
				pos += m.Length;
			}
			if (scopes.IsEmpty)
				throw new InvalidOperationException("The stand-in index needs a scope='file:...' condition.");

			// Every scope must hold the file, as the conditions are joined by AND.
			FSharpList<string> folders = ListModule.Map(FSharpFunc<string, string>.FromConverter(s =>
				Path.GetFullPath(s.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? s.Substring(5) : s)), scopes);
			string root = ListModule.Head(folders);
			string[] files = Directory.Exists(root) ? Directory.GetFiles(root, "*", SearchOption.AllDirectories) : new string[0];
			Array.Sort(files, StringComparer.Ordinal);

			FSharpList<object[]> rows = FSharpList<object[]>.Empty;
			foreach (string file in files)
			{
				if (itemType != null && !string.Equals(Path.GetExtension(file), itemType, StringComparison.OrdinalIgnoreCase))
					continue;
				if (!ListModule.ForAll(FSharpFunc<string, bool>.FromConverter(f =>
					file.StartsWith(f.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal)), folders))
					continue;
				string html = File.ReadAllText(file);
				string text = WebUtility.HtmlDecode(NonTextRx.Replace(html, " "));
				if (!ListModule.ForAll(FSharpFunc<string, bool>.FromConverter(w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0), words))
					continue;
				Match title = TitleRx.Match(html);
				string titleText = title.Success ? Regex.Replace(WebUtility.HtmlDecode(title.Groups[1].Value), @"\s+", " ").Trim() : null;
				object[] row = ListModule.ToArray(ListModule.Map(FSharpFunc<string, object>.FromConverter(c =>
					string.Equals(c, "System.ItemName", StringComparison.OrdinalIgnoreCase) ? Path.GetFileName(file)
					: string.Equals(c, "System.Title", StringComparison.OrdinalIgnoreCase) ? titleText
					: null), columns));
				rows = FSharpList<object[]>.Cons(row, rows);
			}
			return new OleDbDataReader(ListModule.ToArray(columns), ListModule.ToArray(ListModule.Reverse(rows)));
		}

		public void Dispose()
		{
		}
	}

	public sealed class OleDbDataReader : IDisposable
	{
		readonly string[] names;
		readonly object[][] rows;
		int current = -1;

		internal OleDbDataReader(string[] names, object[][] rows)
		{
			this.names = names;
			this.rows = rows;
		}

		public bool HasRows { get { return rows.Length > 0; } }

		public int FieldCount { get { return names.Length; } }

		public bool Read()
		{
			if (current < rows.Length) current++;
			return current < rows.Length;
		}

		public string GetName(int i)
		{
			return names[i];
		}

		/// <summary>Throws InvalidCastException for a null value (an unknown column or a page without a title).</summary>
		public string GetString(int i)
		{
			if (current < 0 || current >= rows.Length)
				throw new InvalidOperationException("No current row.");
			object value = rows[current][i];
			if (value == null)
				throw new InvalidCastException("Column " + names[i] + " has no string value.");
			return (string)value;
		}

		public void Dispose()
		{
		}
	}
}
