// Stand-in for the SimpleJSON library: the scripts name only its namespace.
namespace SimpleJSON
{
}
