using System;
using System.Collections;

namespace DictInterface
{	
	
	public class Dictionary
	{
		public string DictionaryName;
		public string Description;
		
		public Dictionary(string DictionaryName, string Description)
		{
			this.DictionaryName = DictionaryName;
			this.Description = Description;
		}	
	}
	
	public class DictList
	{
		private Hashtable table;
		
		public DictList(string unparsedDictList)
		{	
			// The raw reply is split on both '\r' and '\n', so no line end stays in a description.
			string[] A_dictlist = unparsedDictList.Split('\r', '\n');
			string dictname = " ";
			table = new Hashtable();
			//what comes in looks like this:
			//110 4 databases present - text follows
	    	//gcide "The Collaborative International Dictionary of English v.0.48"
	    	//base "The Collaborative International Dictionary of English v.0.48 [gcide]"
	    	//soa "Speedicted Online American Dictionary v2 [soa]"
	    	//wn "WordNet (r) 3.0 (2006) [wn]"
			//.
			for(int i = 0; i<A_dictlist.Length; i++)
			{
				// Status lines (110 header, 250 trailer) and the lone "." terminator are skipped;
				// any other line without a space-quote pair is ignored below.
				if(!A_dictlist[i].StartsWith("110") && !A_dictlist[i].StartsWith("250") && !A_dictlist[i].StartsWith("."))
				{
					int pos = A_dictlist[i].IndexOf(" \"");
					if(pos > -1)
					{
						// The name is everything before the first space-quote, and the description
						// keeps that leading space and its quotes.
						dictname = A_dictlist[i].Substring(0, pos);
						Dictionary A_dict = new Dictionary(dictname,
						A_dictlist[i].Substring(pos, A_dictlist[i].Length - pos));
						// Hashtable.Add throws on a duplicate key, so a server listing the same
						// database name twice would abort the parse.
						table.Add(dictname, A_dict);
					}
				}
			}
		}
		
		/// <summary>
		/// Prints in Hashtable order, which is not the order the server sent.
		/// </summary>
		public void listHashTables()
		{
			IDictionaryEnumerator myEnumerator = table.GetEnumerator();
			
			Console.WriteLine("\t-KEY-\t-VALUE-");
			while ( myEnumerator.MoveNext() ) { 
				Dictionary A_dict = (Dictionary) myEnumerator.Value;
				Console.WriteLine("\t{0}:\t{1}", myEnumerator.Key, A_dict.Description );
			}
		}
		
		/// <summary>
		/// An unknown name yields a message string rather than null, so callers cannot tell a miss
		/// from a real description by type.
		/// </summary>
		public string getDescription(string dictionaryname)
		{
			string returnvalue;
			if(table.ContainsKey(dictionaryname))
			{
				Dictionary A_dictionary = (Dictionary) table[dictionaryname];
				returnvalue = A_dictionary.Description;
			}
			else
			{
					returnvalue = "Dictionary " + dictionaryname + " does not exist!";
			}
			
			return returnvalue;
		
		}
		
		/// <summary>
		/// Names and descriptions come from two separate enumerations of the same unchanged table,
		/// so their indexes line up.
		/// </summary>
		public string[] returnDictionaryNames()
		{
			string[] returninfo;
			int i = 0;
			IDictionaryEnumerator myEnumerator = table.GetEnumerator();
			returninfo = new string[table.Count];
			while ( myEnumerator.MoveNext() ) { 
				Dictionary A_dict = (Dictionary) myEnumerator.Value;
				returninfo[i] = A_dict.DictionaryName;
				i++;
			}
			return returninfo;
		}
		
		public string[] returnDictionaryDescriptions()
		{
			string[] returninfo;
			int i = 0;
			IDictionaryEnumerator myEnumerator = table.GetEnumerator();
			returninfo = new string[table.Count];
			while ( myEnumerator.MoveNext() ) { 
				Dictionary A_dict = (Dictionary) myEnumerator.Value;
				returninfo[i] = A_dict.Description;
				i++;
			}
			return returninfo;
		}
		
	}
}
