using System;
using System.Collections;

namespace DictInterface
{
	
	public class DictEntry
	{
		public string word;
		public string dict;
		public ArrayList definitions = new ArrayList();
		
		public DictEntry(string dict, string word)
		{
			this.word = word;
			this.dict = dict;
		}
		
		public void AddDefinition(DictEntry entry, string definition)
		{
			definitions.Add(definition);
		}
		
		public string[] GetDefinitions(DictEntry entry)
		{
			string[] returndefs = new string[definitions.Count];
			definitions.CopyTo(returndefs, 0);
			return returndefs;
		}
	}
	
	public class WordList
	{
		private Hashtable WordTable;
		
		public WordList()
		{
			WordTable = new Hashtable();
		}
		
		public void AddWord(string dict, string word)
		{
			DictEntry NewWord = new DictEntry(dict,word);
			// The table is keyed by word alone, so the same word from two dictionaries throws on
			// the second Add.
			WordTable.Add(word,NewWord);
		}
		
		/// <summary>
		/// Keys are word strings, so the index counts the entries in the table's own order.
		/// </summary>
		public string GetWord(int index)
		{
			DictEntry[] entries = new DictEntry[WordTable.Count];
			WordTable.Values.CopyTo(entries, 0);
			DictEntry HashEntry = entries[index];
			return HashEntry.word;
		}
		
		
		/// <summary>
		/// A definition for a word that was never added is dropped without notice.
		/// </summary>
		public void AddDefinition(string word, string definition)
		{
			if(WordTable.ContainsKey(word))
			{	
				DictEntry UpdateDictEntry = (DictEntry) WordTable[word];
				UpdateDictEntry.AddDefinition(UpdateDictEntry, definition);
				
			}
		}
		
		/// <summary>
		/// An unknown word returns an empty array, never null.
		/// </summary>
		public string[] GetDefinitions(string word)
		{
			string[] definitions;
			if(WordTable.ContainsKey(word))
			{
				DictEntry CurrDict = (DictEntry) WordTable[word];
				definitions = CurrDict.GetDefinitions(CurrDict);
			}
			else
			{
				definitions = new string[0];
			}
			return definitions;
		}
		
	}
	
	
	public class DictResponseHandler
	{
		Hashtable wordcollection;
		
		public DictResponseHandler()
		{
			this.wordcollection = new Hashtable();
		}
		
		private void AddToWordCollection(DictEntry word)
		{
			
			// The key is the dict and word joined with no separator, so different pairs can
			// collide, for example "ab"+"c" and "a"+"bc"; a collision makes Add throw.
			string hashkey = word.dict+word.word;
			Console.WriteLine("Hashkey for this word is "+hashkey);
			wordcollection.Add(hashkey,word);
			
		}
	
		private void ParseListDefinitions(string unparsedDictList)
		{
			string[] A_dictlist = unparsedDictList.Split('\n');
			
			for(int i = 0; i<A_dictlist.Length; i++)
			{
				// Skips the 152 match header, the 250 trailer, the "." terminator and lines with
				// no space, leaving lines of the form dictname "word".
				if(!A_dictlist[i].StartsWith("152") && 
				   !A_dictlist[i].StartsWith("250") && 
				   !A_dictlist[i].StartsWith(".") &&
				   A_dictlist[i].IndexOf(" ")>-1)
				{
					string dictname = A_dictlist[i].Substring(0,A_dictlist[i].IndexOf(" "));
					string wordname = A_dictlist[i].Substring(A_dictlist[i].IndexOf(" ")+1);
					// Whitespace is trimmed before the quotes, so a trailing '\r' does not stop
					// the closing quote from being removed.
					wordname = wordname.Trim();
					wordname = wordname.Trim('"');
					DictEntry newEntry = new DictEntry(dictname,wordname);
					AddToWordCollection(newEntry);
				}
			}
		}
		
		private void ParseDefinitions(string unparsedDictDefinitions)
		{
			
		}
		
		public Boolean HandleResponse(string request, string stringToParse)
		{
			// Lowercasing lets commands match in any letter case; "show d" catches both "show db"
			// and "show databases".
			request = request.ToLower();
			Boolean success = false;
			
			if(request.StartsWith("show d"))
			{
				//we have a database list query response
			}
			else if(request.StartsWith("show strat"))
			{
				//we have a strategy query response
			}
			else if(request.StartsWith("show info"))
			{
				//we have information about a database query response
			}
			else if(request.StartsWith("show server"))
			{
				//we have information about this server query response
			}
			else if(request.StartsWith("help"))
			{
				//we have a help query response
			}
			else if(request.StartsWith("quit"))
			{
				//we have a quit query response
			}
			else if(request.StartsWith("match"))
			{
				//we have a match query response
			}
			else if(request.StartsWith("define"))
			{
				//this is just the DEFINE response to the DEFINE request
			}
			else if(request.StartsWith("client"))
			{
				//this is just the 250 'ok' response to the client request
			}
			
			// Every branch is empty, so this always returns false.
			return success;
		}
	}
}
