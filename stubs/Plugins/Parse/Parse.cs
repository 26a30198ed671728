// Stand-in for the Parse SDK: no Parse service is reached. Sign-up keeps its users in memory for
// the running program; a user name already signed up fails as the service refuses it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseException : Exception
	{
		public ParseException(string message) : base(message) { }
	}

	public class ParseUser
	{
		static readonly Dictionary<string, ParseUser> users = new Dictionary<string, ParseUser>(StringComparer.OrdinalIgnoreCase);

		public static ParseUser CurrentUser { get; private set; }

		public string Username { get; set; }
		public string Password { get; set; }
		public string Email { get; set; }
		public string ObjectId { get; private set; }

		public static void LogOut() { CurrentUser = null; }

		/// <summary>Completes on a worker thread, as the service's answer arrives.</summary>
		public Task SignUpAsync()
		{
			return Task.Run(() =>
			{
				lock (users)
				{
					if (users.ContainsKey(Username)) throw new ParseException("Username " + Username + " already taken.");
					ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
					users[Username] = this;
					CurrentUser = this;
				}
			});
		}
	}
}
