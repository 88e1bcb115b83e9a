using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DictInterface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DictInterface.Tests
{
	// Runs against the dictd that dictd.sh starts on 127.0.0.1:2628.
	public class DictServerTests
	{
		/// <summary>
		/// The scripted input is consumed line by line by the entry point, which is invoked with an
		/// empty args array. Everything it prints is read back from the same StringWriter.
		/// </summary>
		static string RunSession(string input)
		{
			StringWriter output = new StringWriter();
			Console.SetIn(new StringReader(input));
			Console.SetOut(output);
			return Reply(() =>
			{
				typeof(DictServerInterface).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
				return output.ToString();
			});
		}

		static DictServerInterface Connect()
		{
			// A single empty line answers any console read made while connecting, and the printed
			// output is discarded.
			Console.SetIn(new StringReader("\n"));
			Console.SetOut(new StringWriter());
			DictServerInterface dict = new DictServerInterface("localhost", 2628);
			Assert.True(dict.OpenConnection());
			return dict;
		}

		/// <summary>
		/// task.Wait(10000) returns false on timeout, so a blocked read fails here instead of
		/// hanging the run. An exception thrown inside the request is rethrown by task.Result
		/// wrapped in an AggregateException.
		/// </summary>
		static string Reply(Func<string> request)
		{
			Task<string> task = Task.Run(request);
			Assert.True(task.Wait(10000), "no reply within 10 s");
			return task.Result;
		}

		[Fact]
		public void ConsoleSessionListsDatabasesAndDefinesAWord()
		{
			string output = RunSession("localhost\n\n\nlove\n\n");
			Assert.Contains("devil:", output);
			Assert.Contains("vera:", output);
			Assert.Contains("LOVE, n.", output);
			Assert.EndsWith("Closed Connection", output.TrimEnd());
		}

		[Fact]
		public void ConsoleSessionStopsWhenTheHostDoesNotResolve()
		{
			string output = RunSession("nosuchhost.invalid\n\n");
			Assert.Contains("SocketException", output);
			Assert.DoesNotContain("Opened connection", output);
		}

		[Fact]
		public void DefineAnswersTheTextOrTheNoMatchLine()
		{
			DictServerInterface dict = Connect();
			// A pause, as while a word is typed, lets dictd's writes of one reply come in several reads.
			Thread.Sleep(500);
			Assert.Contains("Systems Analyst", Reply(() => dict.LookUpInAllDBDefinition("sa")));
			string love = Reply(() => dict.LookUpInGivenDBDefinition("love", "devil"));
			Assert.StartsWith("150", love);
			Assert.Contains("LOVE, n.", love);
			// A word with no definitions must produce a reply starting with 552, the no-match
			// status, instead of a blocked read or text.
			Assert.StartsWith("552", Reply(() => dict.LookUpInAllDBDefinition("qqzzxq")));
			dict.CloseConnection();
		}

		[Fact]
		public void MatchByPrefixAndRegexpListsTheWord()
		{
			DictServerInterface dict = Connect();
			foreach(string result in new string[] { Reply(() => dict.LookUpMatchingPrefixDefinition("lov", "*")),
				Reply(() => dict.LookUpUsingRegexpDefinition("^lov", "*")) })
			{
				Assert.StartsWith("152", result);
				Assert.Contains("devil \"love\"", result);
			}
			dict.CloseConnection();
		}

		[Fact]
		public void ShowCommandsAndClientKeepTheRepliesInStep()
		{
			DictServerInterface dict = Connect();
			Assert.StartsWith("112", Reply(() => dict.GetDatabaseInfo("devil")));
			Assert.StartsWith("114", Reply(() => dict.ShowServer()));
			// The client string's reply is not read on its own. The define reply must still start
			// with 150, which shows no earlier reply is left queued ahead of it.
			string result = Reply(() => { dict.SendClientString(); return dict.LookUpInGivenDBDefinition("love", "devil"); });
			Assert.StartsWith("150", result);
			dict.CloseConnection();
		}
	}
}
