// Stand-in for the ootii Message Dispatcher plug-in: the scripts name only its namespace.
namespace com.ootii.Messages
{
}
