// Stand-in for the game's web server (the e-list sign-up at http://riverrush.example/RiverRush/).
// The game reaches it through the http_proxy environment variable, so requests arrive in absolute
// form ("GET http://riverrush.example/RiverRush/user/get_elist_data?Email=... HTTP/1.1");
// origin-form requests ("GET /RiverRush/user/...") are answered the same way.
// Usage: ElistServer PORT [PARENT_PID]   (listens on 127.0.0.1 and keeps sign-ups in memory; runs
// until killed, or until the process PARENT_PID has ended)

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
	class Person
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
	}

	static readonly ConcurrentDictionary<string, Person> people = new ConcurrentDictionary<string, Person>(StringComparer.OrdinalIgnoreCase);
	static readonly string error = JsonSerializer.Serialize(new { Status = "Error" });
	static readonly string success = JsonSerializer.Serialize(new { Status = "Success" });

	static async Task<int> Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: ElistServer PORT");
			return 2;
		}
		int parent;
		if (args.Length > 1 && int.TryParse(args[1], out parent))
			_ = Task.Run(() =>
			{
				try
				{
					System.Diagnostics.Process.GetProcessById(parent).WaitForExit();
				}
				catch (ArgumentException)
				{
				}
				Environment.Exit(0);
			});
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("ElistServer listening on 127.0.0.1:" + port);
		Console.Out.Flush();
		while (true)
		{
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Handle(client));
		}
	}

	// Reads one request head, answers it and closes the connection.
	static async Task Handle(TcpClient client)
	{
		using (client)
		using (var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)))
		{
			try
			{
				NetworkStream stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.Latin1, false, 4096, true);
				string requestLine = await reader.ReadLineAsync(timeout.Token);
				if (requestLine == null)
				{
					return;
				}
				string header;
				while (!string.IsNullOrEmpty(header = await reader.ReadLineAsync(timeout.Token)))
				{
				}
				(string status, string body) = Answer(requestLine);
				byte[] content = Encoding.UTF8.GetBytes(body);
				string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
				await stream.WriteAsync(Encoding.ASCII.GetBytes(head), timeout.Token);
				await stream.WriteAsync(content, timeout.Token);
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is OperationCanceledException)
			{
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("ElistServer: " + e);
			}
		}
	}

	static (string, string) Answer(string requestLine)
	{
		string[] parts = requestLine.Split(' ');
		if (parts.Length != 3)
		{
			return ("400 Bad Request", error);
		}
		string target = parts[1];
		int scheme = target.IndexOf("://", StringComparison.Ordinal);
		if (scheme >= 0)
		{
			// Absolute form, as sent to a proxy: drop the scheme and host.
			int start = target.IndexOfAny(new[] { '/', '?' }, scheme + 3);
			target = start < 0 ? "/" : target.Substring(start);
		}
		int mark = target.IndexOf('?');
		string path = mark < 0 ? target : target.Substring(0, mark);
		Dictionary<string, string> query = ParseQuery(mark < 0 ? "" : target.Substring(mark + 1));
		string email;
		query.TryGetValue("Email", out email);

		if (path.EndsWith("user/get_elist_data", StringComparison.Ordinal))
		{
			Person person;
			if (!string.IsNullOrEmpty(email) && people.TryGetValue(email, out person))
			{
				return ("200 OK", JsonSerializer.Serialize(new { Status = "Success", Data = person }));
			}
			return ("200 OK", error);
		}
		if (path.EndsWith("user/register_elist", StringComparison.Ordinal))
		{
			if (string.IsNullOrEmpty(email))
			{
				return ("200 OK", error);
			}
			string first, last;
			query.TryGetValue("FirstName", out first);
			query.TryGetValue("LastName", out last);
			people[email] = new Person { FirstName = first ?? "", LastName = last ?? "", Email = email };
			return ("200 OK", success);
		}
		return ("404 Not Found", error);
	}

	// Form decoding: '+' is a space and %XX is an escaped byte (UTF-8).
	static Dictionary<string, string> ParseQuery(string query)
	{
		var result = new Dictionary<string, string>(StringComparer.Ordinal);
		foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
			result[key] = WebUtility.UrlDecode(equals < 0 ? "" : pair.Substring(equals + 1));
		}
		return result;
	}
}
