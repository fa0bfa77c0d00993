/*
 * Writes three saved pages into a new temporary folder, each with the saved-from comment, a title
 * and a body, and tests the search output and highlighting of SearchTools. Search looks for the
 * query in the .htm files, asks for the name and title columns, and renders the rows through
 * GenHtmlForQueryResult. The result page is expected to show the count, one link per page holding
 * every word, and highlighted excerpts.
 */
using System;
using System.IO;
using Xunit;

public class SearchTests : IDisposable
{
	/// <summary>
	/// Opening tag put around each match; the expected strings close it with &lt;/span&gt;.
	/// </summary>
	const string Mark = "<span style=\"background-color: yellow\">";
	/// <summary>
	/// A new GUID per test instance keeps runs apart; Dispose deletes the folder with everything in
	/// it.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "SearchTests_" + Guid.NewGuid().ToString("N"));

	public SearchTests()
	{
		Directory.CreateDirectory(folder);
		Save("a.htm", "Alpha page", "<p>The quick <b>fox</b> jumps. Nothing else.</p>");
		Save("b.htm", "Beta page", "<p>A lazy fox sleeps.</p><p>The dog barks.</p>");
		Save("c.htm", "Gamma page", "<p>Only the dog is here.</p>");
	}

	void Save(string name, string title, string body)
	{
		File.WriteAllText(Path.Combine(folder, name),
			"<!-- saved from url=(0030)http://127.0.0.1/a.html -->\r\n<html><head><title>" + title + "</title></head><body>" + body + "</body></html>");
	}

	public void Dispose()
	{
		Directory.Delete(folder, true);
	}

	string Search(string query)
	{
		var results = SearchTools.SearchUserQuery(folder, ".htm", "System.ItemName,System.Title", query);
		return SearchTools.GenHtmlForQueryResult(folder, query, results);
	}

	[Fact]
	public void SearchListsThePagesHoldingEveryWordWithTitlesCountAndHighlights()
	{
		string one = Search("fox");
		Assert.Contains("<strong>2</strong>", one);
		Assert.Contains("<a href=\"a.htm\">Alpha page</a>", one);
		Assert.Contains("<a href=\"b.htm\">Beta page</a>", one);
		Assert.DoesNotContain("c.htm", one);
		// The bold tags around fox are gone from the excerpt, so matching works on page text, not
		// markup.
		Assert.Contains("The quick " + Mark + "fox</span> jumps.", one);
		Assert.EndsWith("</body></html>", one);

		string both = Search("fox dog");
		// Both words must appear, so only b.htm counts: a.htm lacks dog and c.htm lacks fox.
		Assert.Contains("<strong>1</strong>", both);
		Assert.Contains("<a href=\"b.htm\">Beta page</a>", both);
		Assert.DoesNotContain("a.htm", both);
		Assert.DoesNotContain("c.htm", both);
		Assert.Contains(Mark + "fox</span>", both);
		Assert.Contains(Mark + "dog</span>", both);

		string none = Search("zebra");
		Assert.Contains("<strong>0</strong>", none);
		Assert.DoesNotContain("<a href", none);
	}

	[Fact]
	public void HighLightQueryWrapsEveryMatchKeepingItsCase()
	{
		Assert.Equal("a " + Mark + "Fox</span> and a " + Mark + "fox</span>",
			SearchTools.HighLightQuery("a Fox and a fox", "fox"));
	}

	[Fact]
	public void HighLightQueryGivesEmptyTextWhenNothingMatches()
	{
		// No match gives an empty string, not the unchanged text.
		Assert.Equal("", SearchTools.HighLightQuery("a dog", "fox"));
	}

	[Fact]
	public void GetQueryContentsExcerptRunsFromThePeriodBeforeToThePeriodAfter()
	{
		// The excerpt starts after "First one." and ends at the period after the match, with tags
		// removed, spaces collapsed and "..." plus <br> appended.
		Assert.Equal("The " + Mark + "fox</span> runs....<br>",
			SearchTools.GetQueryContents("<p>First one.</p>\r\n<p>The <i>fox</i>   runs. Last one.</p>", "fox"));
	}

	[Fact]
	public void GetQueryContentsGivesOneExcerptPerMatch()
	{
		Assert.Equal("A " + Mark + "fox</span>....<br>Another " + Mark + "fox</span> here....<br>",
			SearchTools.GetQueryContents("A fox. Then a dog. Another fox here.", "fox"));
	}
}
