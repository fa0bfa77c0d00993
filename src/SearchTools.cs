/*
 * Runs a Windows Search query over one folder and turns the hits into an HTML results page.
 * SearchUserQuery asks the SystemIndex catalog for the chosen columns and returns each row as
 * (column, value) pairs. GenHtmlForQueryResult then reads each hit's file from disk, and
 * GetQueryContents cuts sentence excerpts from its plain text, which HighLightQuery marks. The
 * same regex pattern drives both the cutting and the highlighting.
 */
using Microsoft.Search.Interop;
using Microsoft.FSharp.Collections;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;

public static class SearchTools
{
	/// <summary>
	/// Wraps every regex match in a yellow span, working from the last match to the first so that
	/// the indices of earlier matches stay valid as the text grows. With no match the result is "",
	/// not txt.
	/// </summary>
	public static string HighLightQuery(string txt, string userQuery)
	{
		string resultTxt = "";

		Regex query = new Regex(userQuery, RegexOptions.IgnoreCase);
		MatchCollection Matcher = query.Matches(txt);
		int length = txt.Length;
		for (int i = Matcher.Count - 1; i >= 0; i--)
		{
			int iMatch = Matcher[i].Groups[0].Index;
			int iEnd = (iMatch + Matcher[i].Groups[0].Length > length) ? length : iMatch + Matcher[i].Groups[0].Length;
			txt = txt.Substring(0, iMatch) + "<span style=\"background-color: yellow\">" + Matcher[i].Groups[0].Value + "</span>" + txt.Substring(iEnd);
			resultTxt = txt;
		}
		return resultTxt;
	}
	public static string GetQueryContents(string html, string userQuery)
	{
		string resultTxt = "";
		// Tags are removed and whitespace runs collapse to one space, so match indices refer to
		// that plain text.
		string Txt = Regex.Replace(Regex.Replace(html, @"<[/]{0,1}\s*[\s\S]*?(\s[^>]*)?>", ""), @"\s+", " ");
		Regex query = new Regex(userQuery, RegexOptions.IgnoreCase);
		MatchCollection Matcher = query.Matches(Txt);
		// Each excerpt runs from just after the last "." between the previous match and this one
		// to the first "." after the match and before the next one. For example, in "A b. Cat sat.
		// Dog." with "cat", start moves from 0 to 4 and the end to 13, giving "Cat sat.".
		for (int i = 0; i <= Matcher.Count - 1; i++)
		{
			int start = (i != 0) ? Matcher[i - 1].Groups[0].Index + Matcher[i - 1].Groups[0].Value.Length : 0;
			int iMatch = Matcher[i].Groups[0].Index - start;
			string s = (iMatch > 0) ? Txt.Substring(start, iMatch) : "";
			int idot = s.LastIndexOf(".");
			start = (idot != -1) ? start + idot + 1 : start;
			int iEnd = Matcher[i].Groups[0].Index + Matcher[i].Groups[0].Length;
			// For the last match, the search for the closing "." runs to the end of the text.
			int iNext = (i != Matcher.Count - 1) ? Matcher[i + 1].Groups[0].Index : 0;
			s = (iNext > 0) ? Txt.Substring(iEnd, iNext - iEnd) : Txt.Substring(iEnd);
			idot = s.IndexOf(".");
			int idot2 = (idot != -1) ? iEnd + idot + 1 : iEnd;
			string resTxt = Txt.Substring(start, idot2 - start).Trim();

			// Empty excerpts are dropped, and each kept one ends with "...<br>".
			if (resTxt.Length > 0)
				resultTxt = resultTxt + HighLightQuery(resTxt, userQuery) + "...<br>";
		}
		return resultTxt;
	}

	 /// <summary>
	 /// Returns one list per result row in reader order, each holding (column name, trimmed value)
	 /// pairs in column order; no rows gives an empty list.
	 /// </summary>
	 public static FSharpList<FSharpList<Tuple<string,string>>> SearchUserQuery(String folder,String fileExt,String querySelectColumns,String userQuery)
	 {
		 FSharpList<FSharpList<Tuple<string, string>>> resultList = FSharpList<FSharpList<Tuple<string, string>>>.Empty;

		 var manager = new Microsoft.Search.Interop.CSearchManagerClass();
		 var catalogManager = manager.GetCatalog("SystemIndex");
		 var queryHelper = catalogManager.GetQueryHelper();
		 queryHelper.QuerySelectColumns = querySelectColumns;
		 // Hits are limited to the folder's scope and to items whose System.ItemType contains
		 // fileExt; EscapeSqlLiteral doubles quotes so each value stays inside its SQL literal.
		 queryHelper.QueryWhereRestrictions = " AND scope='file:" + EscapeSqlLiteral(folder) + "' AND Contains(System.ItemType, '" + EscapeSqlLiteral(fileExt) + "')";
		 // The helper translates the user's search text into the SQL that the OleDb command below
		 // runs.
		 var sql = queryHelper.GenerateSQLFromUserQuery(userQuery + " ");
		 using (OleDbConnection connection = new OleDbConnection(queryHelper.ConnectionString))
		 using (OleDbCommand command = new OleDbCommand(sql, connection))
		 {

			 connection.Open();
			 using (System.Data.OleDb.OleDbDataReader reader = command.ExecuteReader())
			 {
				 if (reader.HasRows)
				 {
				 int columnCount = reader.FieldCount;
				 FSharpList<Tuple<string, string>> dataList = FSharpList<Tuple<string, string>>.Empty;
				 string value = "";
				 while (reader.Read())
				 {
					 dataList = FSharpList<Tuple<string, string>>.Empty;
					 for (int i = 0; i <= columnCount - 1; i++)
					 {
						 // A column that GetString cannot read leaves value null, which becomes
						 // "".
						 value = null;
						 try
						 {
							 value =  reader.GetString(i);
						 }
						 catch (Exception)
						 {

						 }
						 string field = reader.GetName(i);
						 string txt = string.Equals(value, null) ? "" : value.Trim();
						 // Cons prepends, so a row's pairs build up backwards and are reversed
						 // once per row; the rows are likewise reversed once after the loop.
						 dataList = FSharpList<Tuple<string, string>>.Cons(new Tuple<string,string>(field, txt), dataList);
					 }

					 resultList = FSharpList<FSharpList<Tuple<string, string>>>.Cons(ListModule.Reverse(dataList), resultList);
				 }
				 }
			resultList = ListModule.Reverse(resultList);
			}
		 }


		 return resultList;
	 }

	/// <summary>
	/// Builds the results page: HttpSearchPage, the hit count, then per hit a link to the saved
	/// page (href = item name, as search.tmp sits in the same folder) titled by System.Title,
	/// followed by the highlighted excerpts of that page; closes the body and html left open.
	/// </summary>
	public static string GenHtmlForQueryResult(string folder, string userQuery, FSharpList<FSharpList<Tuple<string, string>>> results)
	{
		// Each word is matched literally, as the index did; "|" lets every word be highlighted.
		FSharpList<string> words = ListModule.OfArray((userQuery ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		// For example, "cat dog" gives "cat|dog", while a blank query gives "", which skips all
		// excerpts.
		string pattern = string.Join("|", ListModule.Map(Microsoft.FSharp.Core.FSharpFunc<string, string>.FromConverter(Regex.Escape), words));
		StringBuilder html = new StringBuilder(Resoures.CommonDefs.HttpSearchPage);
		// The count format's {0} receives the number of hits.
		html.Append(string.Format(Resoures.CommonDefs.HttpSearchPageCountFotmat, ListModule.Length(results)));
		foreach (FSharpList<Tuple<string, string>> hit in results)
		{
			string name = FieldOf(hit, "System.ItemName");
			string title = FieldOf(hit, "System.Title");
			string file = System.IO.Path.Combine(folder, name);
			// Excerpts are cut only when there is a pattern and a name and the file exists under
			// folder; otherwise the link stands alone.
			string excerpts = (pattern.Length > 0 && name.Length > 0 && System.IO.File.Exists(file))
				? GetQueryContents(System.IO.File.ReadAllText(file), pattern) : "";
			html.Append("\r\n<p><a href=\"" + System.Net.WebUtility.HtmlEncode(name) + "\">"
				+ System.Net.WebUtility.HtmlEncode(title.Length > 0 ? title : name) + "</a><br>" + excerpts + "</p>");
		}
		html.Append("\r\n</body></html>");
		return html.ToString();

		// The value of a column in a hit, "" when the column is absent.
		string FieldOf(FSharpList<Tuple<string, string>> row, string column)
		{
			// TryFind returns the first pair whose column name matches, and a null value also
			// yields "".
			var field = ListModule.TryFind(Microsoft.FSharp.Core.FSharpFunc<Tuple<string, string>, bool>.FromConverter(t => t.Item1 == column), row);
			return (Microsoft.FSharp.Core.FSharpOption<Tuple<string, string>>.get_IsSome(field) && field.Value.Item2 != null) ? field.Value.Item2 : "";
		}
	}

	private static string EscapeSqlLiteral(string value)
	{
		// Null becomes "", and each single quote is doubled, as SQL string literals require.
		return (value ?? "").Replace("'", "''");
	}

}
