// STAND-IN for the Windows Search COM interop (Microsoft.Search.Interop), which no package
// registry serves and whose index exists only on Windows. This is not that library: it is a
// small replacement written from what SearchTools.SearchUserQuery calls, and it only builds
// the SQL text. The rows are made by the OleDb stand-in in stubs/System.Data.OleDb.cs.
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Microsoft.Search.Interop
{
	/// <summary>Entry point of the search service: hands out catalogs by name.</summary>
	public class CSearchManagerClass
	{
		public SearchCatalogManager GetCatalog(string catalogName)
		{
			return new SearchCatalogManager(catalogName);
		}
	}

	/// <summary>One catalog (only "SystemIndex" is used); gives query helpers for it.</summary>
	public class SearchCatalogManager
	{
		public string Name { get; private set; }

		internal SearchCatalogManager(string name)
		{
			Name = string.IsNullOrEmpty(name) ? "SystemIndex" : name;
		}

		public SearchQueryHelper GetQueryHelper()
		{
			return new SearchQueryHelper(Name);
		}
	}

	/// <summary>Turns a user's words into SQL over the catalog.</summary>
	public class SearchQueryHelper
	{
		readonly string catalog;

		internal SearchQueryHelper(string catalog)
		{
			this.catalog = catalog;
			QuerySelectColumns = "System.ItemName";
			QueryWhereRestrictions = "";
		}

		/// <summary>Comma separated column names for the SELECT.</summary>
		public string QuerySelectColumns { get; set; }

		/// <summary>Extra conditions, each starting with " AND ", appended after the word conditions.</summary>
		public string QueryWhereRestrictions { get; set; }

		/// <summary>Plain text handed to the OleDb stand-in; it carries no meaning beyond the catalog name.</summary>
		public string ConnectionString
		{
			get { return "Provider=UrlDownLoader.SearchStub;Data Source=" + catalog; }
		}

		/// <summary>
		/// SELECT columns FROM catalog WHERE Contains('w1') AND Contains('w2') ... followed by the
		/// restrictions as given. Words are split on whitespace and quoted as SQL literals (single
		/// quotes, inner quotes doubled). A query with no words gets no Contains conditions, so it
		/// selects everything the restrictions allow.
		/// </summary>
		public string GenerateSQLFromUserQuery(string userQuery)
		{
			FSharpList<string> words = ListModule.OfArray((userQuery ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
			FSharpList<string> conditions = ListModule.Map(FSharpFunc<string, string>.FromConverter(w => "Contains('" + w.Replace("'", "''") + "')"), words);
			string where = string.Join(" AND ", conditions) + (QueryWhereRestrictions ?? "");
			// Without words the restrictions lead, so their first " AND " has to go.
			where = where.Trim();
			if (where.StartsWith("AND ", StringComparison.OrdinalIgnoreCase))
				where = where.Substring(4).TrimStart();
			return "SELECT " + (QuerySelectColumns ?? "").Trim() + " FROM " + catalog + (where.Length > 0 ? " WHERE " + where : "");
		}
	}
}
