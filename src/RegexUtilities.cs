using System.Text.RegularExpressions;

/// <summary>
/// Checks on text the player types.
/// </summary>
public class RegexUtilities
{
	/// <summary>
	/// A single "@" between a name and a domain with at least one dot, and no spaces.
	/// </summary>
	public bool IsValidEmail(string email)
	{
		return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
	}
}
