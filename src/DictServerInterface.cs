/*
 * Speaks a line-based dictionary protocol over one TCP connection. OpenConnection creates the
 * client and stream that every other method uses, and checks the server's greeting. Each query
 * method writes one newline-terminated command through writeString and then collects the reply
 * with getResponse before returning, so replies stay paired with their commands on the shared
 * stream. getResponse keeps reading until the reply looks complete, then strips terminal escape
 * sequences. GetDatabases parses its reply into a DictList that PrintDatabases later reads.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace DictInterface
{
	public class DictServerInterface
	{
		string ipaddress;
		int port;
		
		TcpClient client;
		NetworkStream stream;
		/// <summary>
		/// Used only for the greeting read in OpenConnection.
		/// </summary>
		Byte[] data;
		string responseData;
		DictList myDictList;
		/// <summary>
		/// Holds the last command passed to writeString.
		/// </summary>
		string message;
		DictResponseHandler dictHandler;

		public DictServerInterface(string ipaddress, int port)
		{
			this.ipaddress = ipaddress;
			this.port = port;
		}

		public Boolean OpenConnection()
		{
			Boolean loggedin = false;
			try
			{
				// The constructor connects at once, so a host that can't be reached surfaces as a
				// SocketException caught below, leaving loggedin false.
				client = new TcpClient(ipaddress, port);

			    stream = client.GetStream();
			
				//Opening dictconnection
				data = new Byte[256];
				responseData = String.Empty;
			
				// The greeting comes from a single read of at most 256 bytes, and only the count
				// actually read is decoded.
				int bytes = stream.Read(data, 0, data.Length);
				responseData = System.Text.Encoding.ASCII.GetString(data, 0, bytes);
				responseData = responseData.TrimEnd('\0');
				
				// CheckLogin only prints a message; the returned flag is worked out separately
				// from the same 220 prefix.
				CheckLogin(responseData);
				loggedin = responseData.StartsWith("220");
				
			}
			catch (ArgumentNullException e)
			{
				Console.WriteLine("ArgumentNullException: {0}", e);
			}
			catch (SocketException e)
			{
				Console.WriteLine("SocketException: {0}", e);
			}
			// This pause runs whether or not the connection succeeded.
			Console.WriteLine("\n Press Enter to continue...");
			Console.Read();
			return loggedin;
		}
		
		public void CheckLogin(string responseData)
		{
			// Example: a greeting starting with 530 prints "Failed to login" followed by the
			// access-denied line.
			if (! responseData.StartsWith("220"))
			{	//access denied, there was a problem
				Console.WriteLine("Failed to login");
				if	(responseData.StartsWith("530"))
					Console.WriteLine("Access was denied to this IP");
				else if	(responseData.StartsWith("420"))
					Console.WriteLine("Server is temporarily unavailable");
				else if	(responseData.StartsWith("421"))
					Console.WriteLine("Server is shutting down at operator's request");
				else
					Console.WriteLine("Access failed for unknown reasons: "+responseData);
			}
			else
				Console.WriteLine("220 Access granted; login successful");
			
		}
		
		public void writeString(string message)
		{
			//SEND A MNESSAGE
			this.message = message;
			// Commands are sent in UTF-8, as replies are read.
			Byte[] b_message = System.Text.Encoding.UTF8.GetBytes(message);
			
		    // When the stream can't be written, the command is dropped and only a message is
		    // printed; no exception reaches the caller.
		    if (stream.CanWrite)
		    {
		        stream.Write(b_message, 0, b_message.Length);
		        Console.WriteLine("Sent: {0}", message);
		    }
		    else
		    {
		    	Console.WriteLine("Couldn't write to stream");
		    }
		}
		
		
		public string getResponse()
		{
			
			String reply = "";
			string chunk = "";
			
			Byte[] buffer = null;
			do {
				
				// A fresh buffer on each pass means an earlier read can't leak into this chunk. A
				// read that returns nothing leaves it all zero, which ends the loop.
				buffer = new Byte[client.ReceiveBufferSize];
				int bytes = 0;
				
				bytes = stream.Read(buffer, 0, client.ReceiveBufferSize);
				
				// The whole buffer is decoded, not just the bytes read, and the next line trims
				// the trailing zeros this leaves.
				chunk = System.Text.Encoding.UTF8.GetString(buffer);
				chunk = chunk.TrimEnd('\0');
				reply = reply + chunk;
				// The loop stops once the reply is a status line with no text (only 1xx replies
				// carry text), or once the last CRLF "." CRLF end-of-text marker read so far is
				// followed by a whole status line that starts no further text.
				int last = reply.LastIndexOf("\r\n.\r\n");
				// Example: "250 ok\r\n" stops at once because it starts with 2. A reply of "150
				// ...\r\n151 ...\r\ntext\r\n.\r\n250 ok\r\n" stops because the character after the
				// last marker is '2' and the reply ends in CRLF. If only the text up to the marker
				// has arrived, the loop reads again.
				if(!reply.StartsWith("1") || (last != -1 && reply.Length > last + 5 && reply[last + 5] != '1' && reply.EndsWith("\r\n")))
				{
					break;
				}
			} while(buffer[0] != 0);
			
			reply = CleanDisplay(reply);
			
			return reply;

		}
		
		public void SendClientString()
		{
			//Send out unique user information
			string message = "CLIENT C# DictInterface alpha1:dictclient.example/cdict\n";
			writeString(message);
				
			// The reply is read and discarded so it isn't left on the stream ahead of the next
			// command's reply.
			getResponse();
		}
		
		public string GetDatabaseInfo(string dbKey)
		{
			//show info database name - provides information about a database
			string message = "SHOW INFO "+dbKey+"\n";
			writeString(message);
			
			string result = getResponse();
			return result;
		}
		
		public string ShowServer()
		{
			writeString("SHOW SERVER\n");
			string result = getResponse();
			return result;
		}
		
		//This function gets the available databases
		public void GetDatabases()
		{
			writeString("show db \n");
			string result = GetDatabasesResult();
			// This replaces any earlier list.
			myDictList = new DictList(result);
		}
		
		//This function prints the available databases for debugging purposes
		public void PrintDatabases()
		{	
			myDictList.listHashTables();
		}

		public void GetSearchStrategies()
		{
			writeString("SHOW STRATEGIES\n");
			string result = getResponse();
			Console.WriteLine(result);

		}

		public void GetHelpCommands()
		{
			writeString("HELP\n");
			string result = getResponse();
			Console.WriteLine(result);

		}

		public string LookUpSingleDBDefinition(string word)
		{
			// In the DEFINE command, "!" asks for the first database holding the word, while "*"
			// in LookUpInAllDBDefinition asks for all of them.
			string message = "DEFINE ! "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			return result;
		}

		public string LookUpInAllDBDefinition(string word)
		{
			string message = "DEFINE * "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}

		public string LookUpInGivenDBDefinition(string word, string db)
		{
			// The arguments are joined with single spaces and are not quoted.
			string message = "DEFINE "+db+" "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}	

		public string LookUpMatchingPrefixDefinition(string word, string db)
		{
			// The MATCH methods differ only in the fixed strategy word placed between the database
			// and the word.
			string message = "MATCH "+db+" PREFIX "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}	

		public string LookUpMatchingSubstringDefinition(string word, string db)
		{
			string message = "MATCH "+db+" SUBSTRING "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}
		public string LookUpUsingExactDefinition(string word, string db)
		{
			string message = "MATCH "+db+" EXACT "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}

		public string LookUpUsingRegexpDefinition(string word, string db)
		{
			string message = "MATCH "+db+" REGEXP "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}
		

		public string LookUpReverseDefinition(string word, string db)
		{
			string message = "MATCH "+db+" REVERSE "+word+"\n";
			writeString(message);
				
			string result = getResponse();
			
			return result;
		}
		
		private string GetDatabasesResult()
		{
			string result = "";
		    if (stream.CanRead)
		    {
		        result = getResponse();
		        
		    }
		    else
		    {
		    	Console.WriteLine("Couldn't read from stream");
		    }
		    // This waits for Enter whether or not the reply was read.
		    Console.ReadLine();
		    return result;
		}

		private string CleanDisplay(string input)
		{
	        // Each Replace swaps one fixed escape sequence for "|", "[", "]" or nothing. The
	        // longer sequences run first because the last, shorter one is part of two of them and
	        // would otherwise break their matches.
	        input = input.Replace("\u001B(0x \u001B(B","|");
	        input = input.Replace("\u001B(0 x\u001B(B","|");
	        input = input.Replace("\u001B)0\u001B=\u001B>","");
	        input = input.Replace("\u001B[0m\u001B>","");
	        input = input.Replace("\u001B7\u001B[7m","[");
	        input = input.Replace("\u001B[0m*\u001B8\u001B[7m","]");
	        input = input.Replace("\u001B[0m","");
	        
	        return input;
		
		}

		public void CloseConnection()
		{
			//CLOSE CONNECTION
			writeString("Quit\n");
			// The client is closed right after Quit is sent, without reading the server's reply.
			client.Close();
		}	
	
	}
}
