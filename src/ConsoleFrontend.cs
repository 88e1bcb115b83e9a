/*
 * Runs one console dictionary session: it reads a server host, connects, then fetches and prints
 * the database list. It then looks one word up in every database and closes. Every step after the
 * connect goes through the same DictServerInterface connection.
 */
using System;

namespace DictInterface
{
	class ConsoleFrontend
	{
		[STAThread]
		static void Main(string[] args)
		{
			Console.WriteLine("Please provide URL for dict server");
			string dictURL = Console.ReadLine();
			string word;
			
			DictServerInterface myDictInterface = new DictServerInterface(dictURL, 2628);
			Console.WriteLine("Now trying to open connection");	
			// Every later step uses the stream, so the session stops when the connect fails.
			if(!myDictInterface.OpenConnection())
				return;
			Console.WriteLine("Opened connection");
			
			// GetDatabases must run before PrintDatabases, which reads the list it stores.
			myDictInterface.GetDatabases();
			myDictInterface.PrintDatabases();
			
			Console.WriteLine("Enter a word to look up");
			word = Console.ReadLine();
			Console.WriteLine(myDictInterface.LookUpInAllDBDefinition(word));
			
			myDictInterface.CloseConnection();
			     
			Console.WriteLine("Closed Connection");
			Console.ReadLine();
		}
	}
}
