/*
 * Offline parsing tests that need no server. DictList is built from a canned 110 database listing.
 * WordList ties definitions to words added earlier. CheckLogin's console messages are captured for
 * each greeting status without any connection being opened.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using DictInterface;
using Xunit;

namespace DictInterface.Tests
{
	public class ParsingTests
	{
		[Fact]
		public void DictListReadsNamesAndDescriptionsWithoutLineEnds()
		{
			DictList list = new DictList("110 2 databases present\r\nvera \"V.E.R.A.\"\r\ndevil \"The Devil's Dictionary (1881-1906)\"\r\n.\r\n250 ok\r\n");
			string[] names = list.returnDictionaryNames();
			Array.Sort(names);
			Assert.Equal(new string[] { "devil", "vera" }, names);
			// The description is the text after the name and keeps its leading space and quotes.
			// An unknown name yields a message string rather than null.
			Assert.Equal(" \"The Devil's Dictionary (1881-1906)\"", list.getDescription("devil"));
			Assert.Equal("Dictionary gcide does not exist!", list.getDescription("gcide"));
		}

		[Fact]
		public void WordListKeepsDefinitionsAndNumbersItsWords()
		{
			WordList words = new WordList();
			words.AddWord("devil", "love");
			words.AddWord("vera", "lov");
			words.AddDefinition("love", "LOVE, n.");
			words.AddDefinition("lov", "LOV: list of values");
			// "hate" was never given to AddWord, so this definition is not kept and
			// GetDefinitions("hate") comes back empty.
			words.AddDefinition("hate", "HATE, n.");
			Assert.Equal(new string[] { "LOVE, n." }, words.GetDefinitions("love"));
			Assert.Equal(new string[] { "LOV: list of values" }, words.GetDefinitions("lov"));
			// The order in which GetWord numbers the words is not fixed here, so the two are
			// sorted before comparing.
			string[] byIndex = new string[] { words.GetWord(0), words.GetWord(1) };
			Array.Sort(byIndex);
			Assert.Equal(new string[] { "lov", "love" }, byIndex);
			Assert.Empty(words.GetDefinitions("hate"));
		}

		[Fact]
		public void CheckLoginReportsEachGreeting()
		{
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			DictServerInterface dict = new DictServerInterface("localhost", 2628);
			foreach(string greeting in new string[] { "220 ok", "530 denied", "420 busy", "421 closing", "999 odd" })
				dict.CheckLogin(greeting);
			string printed = output.ToString();
			foreach(string message in new string[] { "220 Access granted; login successful", "Access was denied to this IP",
				"Server is temporarily unavailable", "Server is shutting down at operator's request",
				"Access failed for unknown reasons: 999 odd" })
				Assert.Single(Regex.Matches(printed, Regex.Escape(message)));
			// Assert.Single requires each message exactly once. Of the five greetings, only 220
			// succeeds, so the four others (530, 420, 421, 999) each add one "Failed to login".
			Assert.Equal(4, Regex.Matches(printed, "Failed to login").Count);
		}
	}
}
